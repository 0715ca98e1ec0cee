/*
 * Drives whole rounds on the floor of character tapes and checks what the game shows afterwards: a
 * race under the J help, a solo round with continue, retry and skip, the stepwise H help, the S
 * and D keys, a wrong cube, and a paused clock. Each test alternates typed commands with Play,
 * which puts the right character on every untaped tape of one side.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorTests : GameTest
{
    [Fact]
    public void ARaceRoundIsPlayedWithCubesAndJudgedWithTheHelpHandicap()
    {
        Start();
        Vector3[] titleCubes = Game.gameTitleCubes.Select(c => c.transform.position).ToArray();
        Do("click GameReady 2", "wait 1.5");
        Assert.False(Game.gameTitle.activeInHierarchy);
        Assert.All(Enumerable.Range(0, 5), i => Assert.NotEqual(titleCubes[i].x, Game.gameTitleCubes[i].transform.position.x));

        Do("wait 3");
        Play(0);
        Assert.True(Game.finish[0].activeInHierarchy);
        // A second after side 0 finishes, the race music has switched from background2pA to
        // background2pB.
        Do("wait 1");
        Assert.True(Game.background2pB.isPlaying);
        Assert.False(Game.background2pA.isPlaying);

        // Two J presses tape exactly one tape on side 1, and that side's finish time then ends in
        // "+18".
        Do("key J", "key J");
        Assert.Equal(1, Tapes(1).Count(t => t.isTaped));
        Play(1);
        Assert.EndsWith("+18", Game.finishTime[1].GetComponent<TMPro.TMP_Text>().text);
        Assert.True(Game.win[0].activeInHierarchy);
        Assert.True(Game.finish[1].activeInHierarchy);
        Assert.Equal("1", Game.scoreObject[0].GetComponent<TMPro.TMP_Text>().text);
        // Side 0 won this first round, leaving windows of [0, 1] for it and [-1, 0] for side 1.
        Assert.Equal(new[] { 0, 1 }, Game.player[0].difficultyRange);
        Assert.Equal(new[] { -1, 0 }, Game.player[1].difficultyRange);
        Assert.Contains("♪ applaud", output.ToString());

        Do("click ContinueGame", "wait 1.5");
        Assert.False(Game.win[0].activeInHierarchy);
        Assert.NotEmpty(Tapes(1));
        Assert.All(Tapes(0).Concat(Tapes(1)), t => Assert.False(t.isTaped));
    }

    [Fact]
    public void ASoloRoundIsWonOrEncouragedAndGoesOnWithContinueRetryAndSkip()
    {
        StartSolo();
        Assert.Equal(0, PoemOf(0).level);
        Play(0);
        Assert.True(Game.win[0].activeInHierarchy);
        // With no waits the round ends within ten seconds, so the final time reads 00:00 to 00:09.
        Assert.Matches("^00:0[0-9]$", Game.finalTime[0].GetComponent<TMPro.TMP_Text>().text);
        Assert.True(Game.p0ContinueEndButtonsCanvas.activeInHierarchy);
        Assert.Contains("♪ onePlayerWin", output.ToString());

        int first = Game.player[0].currentPoemNo;
        Do("click ContinueGame", "wait 1.5");
        Assert.NotEqual(first, Game.player[0].currentPoemNo);
        Assert.False(Game.win[0].activeInHierarchy);

        // A round finished after two H presses shows addOil instead of win.
        Do("key H", "key H");
        Play(0);
        Assert.True(Game.addOil.activeInHierarchy);
        Assert.False(Game.win[0].activeInHierarchy);

        int second = Game.player[0].currentPoemNo;
        // Retry keeps the poem, empties every tape and shows its title again; NextGameSingle then
        // moves to another poem.
        Do("click Retry", "wait 1.5");
        Assert.Equal(second, Game.player[0].currentPoemNo);
        Assert.All(Tapes(0), t => Assert.False(t.isTaped));
        Assert.True(Game.poemTitleSingleCanvas.activeInHierarchy);

        Do("click NextGameSingle", "wait 1.5");
        Assert.NotEqual(second, Game.player[0].currentPoemNo);
        Assert.False(Game.addOil.activeInHierarchy);
    }

    [Fact]
    public void HelpShowsTheTitleThenAWordPerSentenceThenWholeSentences()
    {
        StartSolo();
        int sentences = Game.player[0].numberOfSentences;
        int characters = Tapes(0).Length;
        Do("key H");
        Assert.True(Game.poemTitleSingleCanvas.activeInHierarchy);
        Assert.DoesNotContain(Tapes(0), t => t.isTaped);
        for (int i = 0; i < sentences; i++)
        {
            Do("key H");
        }
        Assert.All(Enumerable.Range(0, sentences), s => Assert.Single(Tapes(0), t => t.isTaped && t.sentenceNumber == s));
        Do("key H");
        Assert.All(Tapes(0).Where(t => t.sentenceNumber == 0), t => Assert.True(t.foundMatchInShowSentence || t.isTaped));
        for (int i = 1; i < sentences; i++)
        {
            Do("key H");
        }
        Assert.All(Tapes(0), t => Assert.True(t.isTaped));
        // Presses total 1 + 2 × sentences; with 4 sentences and 20 characters, 9 presses leave
        // wordHelped at 21, one for the title and one per character.
        Assert.Equal(1 + characters, Game.player[0].wordHelped);
        Assert.True(Game.addOil.activeInHierarchy);
    }

    [Fact]
    public void SAndDSolveTheirSideWithoutCountingHelp()
    {
        Start();
        Do("click GameReady 2", "wait 1.5", "key S");
        Assert.All(Tapes(0), t => Assert.True(t.isTaped));
        Assert.DoesNotContain(Tapes(1), t => t.isTaped);
        Assert.True(Game.finish[0].activeInHierarchy);
        Do("key D");
        Assert.All(Tapes(1), t => Assert.True(t.isTaped));
        Assert.True(Game.win[0].activeInHierarchy);
        Assert.Equal(0, Game.player[0].wordHelped + Game.player[1].wordHelped);
    }

    [Fact]
    public void ACubeOfAnotherCharacterLeavesTheTapeEmpty()
    {
        StartSolo();
        TapeController tape = Tapes(0).Single(t => t.row == 0 && t.collum == 0);
        char other = Tapes(0).First(t => t.correctChar != tape.correctChar).correctChar;
        // After a put of another character, tape (0, 0) stays empty and the loose-cube count still
        // equals the tape count.
        Do($"put 0 0 0 {other}");
        Assert.False(tape.isTaped);
        Assert.Equal(Tapes(0).Length, Program.LooseCubes(0).Count);
        Do($"put 0 0 0 {tape.correctChar}");
        Assert.True(tape.isTaped);
    }

    [Fact]
    public void APauseIsTakenOffThatRoundsTimeAndNotOffTheNext()
    {
        StartSolo();
        Do("wait 1", "key P", "wait 5", "key Escape");
        Assert.False(Game.pausePanel.activeInHierarchy);
        Do("key S");
        // One second of play precedes a five-second pause, and the 1 to 2.5 range holds only if
        // the pause is left out of gameTime.
        Assert.InRange(Game.player[0].gameTime, 1f, 2.5f);
        Do("click ContinueGame", "wait 1.5", "wait 2", "key S");
        // The next round's waits total 3.5 seconds, so the range fails if the old five-second
        // pause were taken off again.
        Assert.InRange(Game.player[0].gameTime, 2.5f, 3.5f);
    }
}
