/*
 * Checks how poems are chosen: both race sides share a yan, difficulty windows move with each win,
 * the grade setting bounds bubianGrade, each challenge button serves and counts only its own
 * poems, and a challenge's cleared poems are saved, resumed, cleared, or served again once all are
 * done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class PoemTests : GameTest
{
    [Fact]
    public void RaceRoundsKeepTheYanAndGradeAndMoveTheDifficultyWindows()
    {
        Start();
        Do("click GameReady 2", "wait 1.5");
        for (int round = 0; round < 4; round++)
        {
            // Each race round gives both sides poems of the same yan, which is 五 in the first two
            // rounds.
            Assert.Equal(PoemOf(0).yan, PoemOf(1).yan);
            if (round < 2)
            {
                Assert.Equal(YanEnum.五, PoemOf(0).yan);
            }
            // S before D makes side 0 win every round; after two wins the windows stand at [1, 2]
            // and [-2, -1], a step past the [0, 1] and [-1, 0] after one.
            Do("key S", "key D");
            if (round == 1)
            {
                Assert.Equal(new[] { 1, 2 }, Game.player[0].difficultyRange);
                Assert.Equal(new[] { -2, -1 }, Game.player[1].difficultyRange);
            }
            Do("click ContinueGame", "wait 1.5");
        }

        Start();
        Do("click TwoPlayerGradeChange 2", "click GameReady 2", "wait 1.5");
        for (int round = 0; round < 4; round++)
        {
            Assert.All(new[] { PoemOf(0), PoemOf(1) }, p => Assert.InRange(p.bubianGrade, 1, 2));
            Do("key S", "key D", "click ContinueGame", "wait 1.5");
        }
    }

    [Fact]
    public async Task TheFirstRaceRoundFindsAFiveCharacterPoemWhenOnlyOthersAreLeftUnused()
    {
        foreach (int grade in new[] { 0, 2 })
        {
            Start();
            Do("click TwoPlayerGradeChange " + grade);
            List<Poem> poems = Game.poemController.poems;
            Func<Poem, bool> inWindow = p => grade == 0 ? p.level == 0 : p.bubianGrade > 0 && p.bubianGrade <= grade;
            // Every five-character 绝句 or jueju-equivalent poem in the window is marked used before
            // the first round.
            Game.usedPoems.AddRange(Enumerable.Range(0, poems.Count).Where(i => inWindow(poems[i]) && poems[i].yan == YanEnum.五 && (poems[i].style == StyleEnum.绝句 || poems[i].juejuEquivalent)));
            Task round = Task.Run(() => Do("click GameReady 2", "wait 1.5"));
            // The round runs on its own task with a 20-second limit, so a selection that keeps
            // looping fails the test instead of hanging it.
            Assert.True(round == await Task.WhenAny(round, Task.Delay(TimeSpan.FromSeconds(20))), "the poem selection never ends");
            await round;
            Assert.Equal(YanEnum.五, PoemOf(0).yan);
            Assert.True(inWindow(PoemOf(0)));
        }
    }

    public static IEnumerable<object[]> Challenges()
    {
        yield return new object[] { "NewGradeGame 2", (Func<Poem, bool>)(p => p.bubianGrade > 0 && p.bubianGrade <= 2) };
        string[] poets = { "李白", "杜甫", "诗经", "白居易" };
        for (int i = 0; i < 4; i++)
        {
            string poet = poets[i];
            // poet is a new local each pass, so each predicate keeps its own name instead of
            // sharing the loop's i.
            yield return new object[] { "NewShiGame " + (i + 1), (Func<Poem, bool>)(p => p.poet == poet) };
        }
        yield return new object[] { "NewDynastyGame 1", (Func<Poem, bool>)(p => p.threeHundred) };
        yield return new object[] { "NewDynastyGame 2", (Func<Poem, bool>)(p => p.dynasty == DynastyEnum.汉 || p.dynasty == DynastyEnum.三国 || p.dynasty == DynastyEnum.南北朝) };
        yield return new object[] { "NewDynastyGame 3", (Func<Poem, bool>)(p => p.dynasty == DynastyEnum.宋) };
    }

    [Theory]
    [MemberData(nameof(Challenges))]
    public void EachChallengeCountsAndServesOnlyItsPoems(string button, Func<Poem, bool> belongs)
    {
        Start();
        Do("click " + button, "wait 1.5");
        Assert.Equal(Game.poemController.poems.Count(belongs), Game.totalOfChallenge);
        Assert.True(Game.totalOfChallenge >= 2);
        Assert.True(belongs(PoemOf(0)));
    }

    [Fact]
    public void AChallengeRunIsSavedResumedCompletedAndCleared()
    {
        Start();
        Do("click NewShiGame 3", "wait 1.5", "key S");
        int cleared = Game.player[0].currentPoemNo;
        // The 诗经 run counts two poems: one S clear shows 1/2 and saves that poem's number.
        Assert.Equal("1/2", Game.challengeScoreObject.GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(new List<int> { cleared }, Game.gameSL.LoadChallenge());

        Start();
        Do("click NewShiGame 3", "wait 1.5");
        // A new Start resumes at score 1 with a different poem; the second clear, seen after 1.1
        // seconds, ends the run with only the end button.
        Assert.Equal(1, Game.ChallengeScore);
        Assert.NotEqual(cleared, Game.player[0].currentPoemNo);
        Do("key S", "wait 1.1");
        Assert.Equal(2, Game.ChallengeScore);
        Assert.True(Game.challengeWinCanvas.activeInHierarchy);
        Assert.False(Game.p0ContinuButton.activeInHierarchy || Game.p0RetryButton.activeInHierarchy || Game.p0SkipButton.activeInHierarchy);
        Assert.True(Game.p0EndButton.activeInHierarchy);

        Do("click ClearRecords", "click ConfirmButton 0");
        // Clearing records after confirmation resets the display to 0/2 and empties the save.
        Assert.Equal("0/2", Game.challengeScoreObject.GetComponent<TMPro.TMP_Text>().text);
        Assert.Empty(Game.gameSL.LoadChallenge());
    }

    [Fact]
    public void AChallengeWhosePoemsAreAllClearedServesThemAgain()
    {
        Start();
        // Dynasty mode 4 (poems 0 and 1) reads the save of the grade-1 run, here one that cleared 0, 1 and 2.
        Game.gameSL.SaveChallenge(new List<int> { 0, 1, 2 });
        Do("click NewDynastyGame 4", "wait 1.5");
        // Although both poems count as cleared, the run serves one of them again.
        Assert.InRange(Game.player[0].currentPoemNo, 0, 1);
    }
}
