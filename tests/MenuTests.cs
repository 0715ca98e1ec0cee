/*
 * Checks the title screen and menus through clicks: menu music at start, settings saved and read
 * back at the next Start, the delay before About closes, the confirm step before ending a game,
 * and the testing slider that picks a solo poem.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartShowsTheTitleAndPlaysTheMenuMusic()
    {
        Start();
        Assert.True(Game.gameTitle.activeInHierarchy);
        Assert.All(Game.startButton, b => Assert.True(b.activeInHierarchy));
        Assert.False(Game.settingsCanvas.activeInHierarchy);
        Assert.True(Game.backgroundMenu.isPlaying);
        Assert.True(Game.soundToggle.isOn);
    }

    [Fact]
    public void SettingsAreSavedAndReadBackAtTheNextStart()
    {
        Start();
        Do("click Settings 0");
        Assert.True(Game.settingsCanvas.activeInHierarchy);
        Assert.False(Game.clearRecordButton.activeInHierarchy);
        // Volume is read after a second's wait and with a tolerance, not right after the switch.
        Do("click AudioSwitch false", "wait 1");
        Assert.True(AudioListener.volume < 0.01f);
        Do("click TwoPlayerGradeChange 3", "click Settings 1");
        Assert.False(Game.settingsCanvas.activeInHierarchy);

        // Starting again in the same test reuses its save folder, so the sound, volume and grade
        // set above come back.
        Start();
        Assert.False(Game.soundToggle.isOn);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(3, Game.twoPlayerDropdown.value);
        Assert.Equal(3, Game.twoPlayerGrade);
        Do("click AudioSwitch true", "wait 1");
        Assert.True(AudioListener.volume > 0.99f);
        Assert.Contains("♪ buttonUp", output.ToString());

        // The record-clearing button, hidden at the first visit to settings, appears once a
        // challenge has been started.
        Do("click NewShiGame 1", "click Settings 0");
        Assert.True(Game.clearRecordButton.activeInHierarchy);
    }

    [Fact]
    public void AboutClosesOnlyOnAClickAfterATenthOfASecond()
    {
        Start();
        // A tap at once leaves About open; after 0.2 seconds the same tap closes it back to
        // settings.
        Do("click Settings 0", "click About", "tap");
        Assert.True(Game.aboutCanvas.activeInHierarchy);
        Do("wait 0.2", "tap");
        Assert.False(Game.aboutCanvas.activeInHierarchy);
        Assert.True(Game.settingsCanvas.activeInHierarchy);
    }

    [Fact]
    public void EndAsksFirstAndThenReloadsToTheTitle()
    {
        Start();
        Do("click GameReady 2", "wait 1.5", "click EndGame 0");
        Assert.True(Game.confirmButtonsCanvas[0].activeInHierarchy);
        Do("click UnConfirmButton 0");
        Assert.False(Game.confirmButtonsCanvas[0].activeInHierarchy);
        Assert.False(Game.pausePanel.activeInHierarchy);
        Assert.True(Game.gameIsActive);

        GameManager2 before = Game;
        Do("click EndGame 0", "click ConfirmButton 0");
        // Confirming rebuilds the scene, so Game finds a different manager, and the floor stays
        // empty until GameReady.
        Assert.NotSame(before, Game);
        Assert.True(Game.gameTitle.activeInHierarchy);
        Assert.Empty(Tapes(0));
        Do("click GameReady 2", "wait 1.5");
        Assert.NotEmpty(Tapes(0));
    }

    [Fact]
    public void TheTestingSliderPicksThePoemOfASoloGame()
    {
        Start(testing: true);
        Assert.True(Game.sliderCanvas.activeInHierarchy);
        // The slider's maximum is the last poem index, so it reaches every poem.
        Assert.Equal(Game.poemController.poems.Count - 1, Game.poemSlider.maxValue);
        Do("slider 11");
        Poem poem = Game.poemController.poems[11];
        Assert.Equal(11, Game.poemNo);
        Assert.Contains(poem.title, Game.sliderText.GetComponent<UnityEngine.UI.Text>().text);
        Do("click ChooseSingleDifficulty", "click SetSingleDifficultyAndStartGame 0", "wait 1.5");
        // The floor spells the poem text, in order, with the listed full-width punctuation
        // dropped.
        Assert.Equal(string.Concat(poem.text.Where(c => !"，。？！；".Contains(c))), FloorText(0));
    }
}
