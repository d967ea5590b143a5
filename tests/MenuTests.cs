/*
 * Drives the menu and in-game screens through the scene's named buttons, then checks the labels,
 * panels and saved preferences that result. Each test seeds PlayerPrefs before Start, so the
 * values are in place when the main scene is built and its first frame runs. Press sends every
 * click through MainScene.Press, which returns null when the click went through and a message when
 * the button can't be pressed, so a refused click fails the test. Ui and Gm are read again on each
 * use, so after a Host.Reset and a second Start they point at the new scene's instances.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so each access reads the current singleton rather than one captured at
    /// class load.
    /// </summary>
    static UIManager Ui => UIManager.instance;
    static GameManager Gm => GameManager.instance;

    /// <summary>
    /// Builds the main scene and runs one frame, so the scene's setup has happened before a test
    /// asserts or presses anything.
    /// </summary>
    static void Start()
    {
        MainScene.Build();
        Host.Frame();
    }

    /// <summary>
    /// Clicks the buttons in the given order. Asserting null on each result turns a refused click
    /// into a failure instead of a silent no-op.
    /// </summary>
    static void Press(params string[] buttons)
    {
        foreach (var b in buttons) Assert.Null(MainScene.Press(b));
    }

    /// <summary>
    /// Used for labels such as daveSkinInfo, which are shown or hidden through their own GameObject
    /// rather than by changing their text.
    /// </summary>
    static bool On(Component c) => c.gameObject.activeSelf;

    [Fact]
    public void LaunchShowsSavedStateAndChapterZero()
    {
        Start();
        // With no saved prefs, the high score and gem labels both start at 0.
        Assert.Equal("HighScore : 0", Ui.highScoreLabel.text);
        Assert.Equal("0", Ui.gemText.text);

        // Resets the engine so the second launch sees only the prefs seeded below, not state left
        // over from the first Start.
        Host.Reset();
        // The high score is saved as a string and gems as an int. Both labels show these values
        // after launch.
        PlayerPrefs.SetString("highscore", "5000");
        PlayerPrefs.SetInt("gem", 42);
        Start();
        Assert.Equal("HighScore : 5000", Ui.highScoreLabel.text);
        Assert.Equal("HighScore : 5000", Ui.secondHighScoreLabel.text);
        // With no TouchControls pref saved, the touch controls start visible and their toggle is
        // on.
        Assert.True(Ui.touchControlsObj.activeSelf && Ui.touchControlBtn.isOn);
        // At chapter 0 the play button and next-chapter arrow show, while the coming-soon banner
        // and previous arrow stay hidden.
        Assert.True(Ui.playBtn.activeSelf && Ui.nextChapter.activeSelf);
        Assert.False(Ui.comingSoon.activeSelf || Ui.previousChapter.activeSelf);
        Assert.Same(Ui.chapterImages[0], Ui.chapterImage.sprite);
        Assert.Equal(42, Gm.currentGems);
        Assert.Equal("42", Ui.gemText.text);
    }

    static void AssertSkin(string name, bool prev, bool next)
    {
        // The first skin hides the previous arrow and the last skin hides the next arrow, so
        // callers pass both expected states.
        Assert.Equal(name, Ui.daveSkinHeader.text);
        Assert.Equal(prev, Ui.previousBtn.activeSelf);
        Assert.Equal(next, Ui.nextSkinBtn.activeSelf);
    }

    [Fact]
    public void SkinScreenWalksSkinsAndSelectsOwned()
    {
        // Marks skin 1 as owned before launch, so the second skin is offered for selection instead
        // of as locked.
        PlayerPrefs.SetInt("skin1", 1);
        Start();
        Press("StartGame");
        Assert.False(Ui.otherObj.activeSelf);
        Assert.True(Ui.inMapScreen.activeSelf);
        // Skin 0 is equipped by default, so its info label is shown and reads EQUIPPED.
        AssertSkin("DAVE", false, true);
        Assert.True(On(Ui.daveSkinInfo));
        Assert.Equal("EQUIPPED", Ui.daveSkinInfo.text);

        Press("NextSkin");
        AssertSkin("JASON MASK", true, true);
        // An owned skin that isn't equipped shows the select button and hides the info label.
        Assert.True(Ui.daveSkinSelectBtn.activeSelf);
        Assert.False(On(Ui.daveSkinInfo));
        Press("NextSkin");
        AssertSkin("DAVITA", true, false);
        // The unowned third skin shows the buy button with a price of 100 gems.
        Assert.True(Ui.buyButton.activeSelf);
        Assert.Equal("100", Ui.gemCostText.text);
        // On the last skin the NextSkin button is hidden, so the click is refused with a message
        // and the header stays unchanged.
        Assert.Equal("Not on screen: NextSkin", MainScene.Press("NextSkin"));
        AssertSkin("DAVITA", true, false);
        Press("PreviousSkin");
        AssertSkin("JASON MASK", true, true);
        Assert.False(Ui.buyButton.activeSelf);

        // Selecting stores index 1 in currentSkinSelected and moves the EQUIPPED label to this
        // skin.
        Press("SelectSkin");
        Assert.Equal(1, Gm.currentSkinSelected);
        Assert.True(On(Ui.daveSkinInfo));
        Assert.Equal("EQUIPPED", Ui.daveSkinInfo.text);
        Assert.False(Ui.daveSkinSelectBtn.activeSelf);
        // Dave is no longer equipped, so going back to him shows his select button again.
        Press("PreviousSkin");
        AssertSkin("DAVE", false, true);
        Assert.True(Ui.daveSkinSelectBtn.activeSelf);

        // BackGame leaves the skin screen and brings back the main menu objects.
        Press("BackGame");
        Assert.True(Ui.otherObj.activeSelf);
        Assert.False(Ui.inMapScreen.activeSelf);
    }

    [Fact]
    public void LockedSkinsShowInfoOrPriceAndUnlockWithGems()
    {
        // 99 gems is one short of the 100-gem price, so the first unlock attempt must fail.
        PlayerPrefs.SetInt("gem", 99);
        Start();
        Press("StartGame", "NextSkin");
        // An unowned skin that isn't for sale shows how to earn it, not a price, and offers no
        // select button.
        Assert.Equal("BEAT THE CHAPTER IN CLASSIC MODE", Ui.daveSkinInfo.text);
        Assert.False(Ui.daveSkinSelectBtn.activeSelf);
        // A failed purchase opens the get-gems panel and changes nothing: gems stay at 99, skin2
        // stays unsaved and no achievement progress is reported.
        Press("NextSkin", "UnlockSkin");
        // The achievement progress that the active Social platform has recorded, keyed by
        // achievement id.
        var progress = ((GooglePlayGames.PlayGamesPlatform)Social.Active).progress;
        Assert.True(Ui.GetGemsUI.activeSelf);
        Assert.Equal(99, Gm.currentGems);
        Assert.Equal(0, PlayerPrefs.GetInt("skin2", 0));
        Assert.Empty(progress);

        // 99 + 51 = 150, so the 100-gem unlock now goes through. It leaves 50 gems, which must
        // agree in memory, in PlayerPrefs and on the label.
        Gm.IncreaseGems(51);
        Press("UnlockSkin");
        Assert.Equal(50, Gm.currentGems);
        Assert.Equal(50, PlayerPrefs.GetInt("gem", 0));
        Assert.Equal("50", Ui.gemText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("skin2", 0));
        // Buying the skin reports progress 100 and swaps the buy button for the select button.
        Assert.Equal(100, progress["YOUR_ACHIEVEMENT_ID"]);
        Assert.False(Ui.buyButton.activeSelf);
        Assert.True(Ui.daveSkinSelectBtn.activeSelf);
        Press("SelectSkin");
        Assert.Equal(2, Gm.currentSkinSelected);
        Assert.Equal("EQUIPPED", Ui.daveSkinInfo.text);
    }

    [Fact]
    public void ChaptersStepForwardToComingSoonAndBack()
    {
        Start();
        // The next chapter shows chapter image 1 with the coming-soon banner in place of play, and
        // only the previous arrow.
        Press("StartGame", "NextChapter");
        Assert.False(Ui.playBtn.activeSelf || Ui.nextChapter.activeSelf);
        Assert.True(Ui.comingSoon.activeSelf && Ui.previousChapter.activeSelf);
        Assert.Same(Ui.chapterImages[1], Ui.chapterImage.sprite);
        // Going back restores index 0 and the same chapter-0 screen the launch test checks.
        Press("PreviousChapter");
        Assert.Equal(0, Gm.currentChapterIndex);
        Assert.True(Ui.playBtn.activeSelf && Ui.nextChapter.activeSelf);
        Assert.False(Ui.comingSoon.activeSelf || Ui.previousChapter.activeSelf);
        Assert.Same(Ui.chapterImages[0], Ui.chapterImage.sprite);
    }

    [Fact]
    public void ChangeDifficultyToggles()
    {
        Start();
        // Starting from EasyMode, each press flips between the two modes and rewrites the label.
        Press("ChangeDifficulty");
        Assert.Equal(Difficulty.ClassicMode, Gm.currentDifficulty);
        Assert.Equal("CLASSIC MODE", Ui.currentDifficultyText.text);
        Press("ChangeDifficulty");
        Assert.Equal(Difficulty.EasyMode, Gm.currentDifficulty);
        Assert.Equal("EASY MODE", Ui.currentDifficultyText.text);
    }

    [Fact]
    public void PauseStopsTimeAndEveryWayOutRestartsIt()
    {
        Start();
        // Enters a level and runs one second, so the level is loaded and timeSpent has started
        // counting.
        Press("StartGame", "PlayGame");
        Host.Run(1);
        // Each pass pauses and then leaves by a different route. ExitSettings and RestartLevel are
        // reached through the settings panel, which is opened first.
        foreach (var exit in new[] { "ResumeGame", "ExitSettings", "RestartLevel" })
        {
            Press("PauseGame");
            Assert.True(Ui.pauseObj.activeSelf && Ui.blackfadeObj.activeSelf);
            // While paused, timeScale is 0 and half a second of host time must add nothing to
            // timeSpent.
            float spent = Gm.timeSpent;
            Host.Run(0.5f);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(spent, Gm.timeSpent);
            if (exit != "ResumeGame") Press("Settings");
            Press(exit);
            // Whichever way the player leaves, time runs again at scale 1 and the pause, settings
            // and fade panels are all hidden.
            Assert.Equal(1, Time.timeScale);
            Assert.False(Ui.pauseObj.activeSelf || Ui.settingsObj.activeSelf || Ui.blackfadeObj.activeSelf);
        }
        // After the restart pass, the level is still loaded and time is counted again.
        Host.Run(1);
        Assert.NotNull(Gm.levelLoader.currentLevel);
        Assert.True(Gm.timeSpent > 0);
    }

    [Fact]
    public void HudShowsScoreAmmoAndLives()
    {
        Start();
        Press("StartGame", "PlayGame");
        Host.Run(1);
        Assert.True(Ui.inGameScreen.activeSelf);
        // A fresh level shows ammoSprites[8] and 3 lives.
        Assert.Same(Ui.ammoSprites[8], Ui.ammoImage.sprite);
        Assert.Equal("3", Ui.daveHpText.text);
        // Both score labels show score plus lastLevelScore, 120 + 30 = 150, and they refresh on
        // the next frame.
        Gm.score = 120;
        Gm.lastLevelScore = 30;
        Host.Frame();
        Assert.Equal("Score : 150", Ui.currentTotalChapterScore.text);
        Assert.Equal("Score : 150", Ui.currentTotalChapterScore2.text);
        Ui.UpdateAmmoUI(3);
        Assert.Same(Ui.ammoSprites[3], Ui.ammoImage.sprite);
        // With skin 2 selected, the ammo sprite comes from davitaAmmotSprites at the same index.
        Gm.currentSkinSelected = 2;
        Ui.UpdateAmmoUI(3);
        Assert.Same(Ui.davitaAmmotSprites[3], Ui.ammoImage.sprite);
        Gm.daveLife = 2;
        Ui.UpdateDaveLife();
        Assert.Equal("2", Ui.daveHpText.text);
    }

    /// <summary>
    /// Opens the congratulation panel and checks its first page, then returns the result text so
    /// callers can check its wording. It only holds once Gm.score is 700.
    /// </summary>
    static string Congratulate()
    {
        Ui.OpenCongratulationPanel();
        Assert.True(Ui.congratulationObj.activeSelf && Ui.blackfadeObjMenu.activeSelf);
        Assert.True(Ui.congNextBtn.activeSelf && On(Ui.finalResultText));
        Assert.False(Ui.congRateUsBtn.activeSelf || Ui.congSupportBtn.activeSelf || Ui.supportInfo.activeSelf);
        Assert.Contains("YOUR TOTAL SCORE : 700", Ui.finalResultText.text);
        return Ui.finalResultText.text;
    }

    [Fact]
    public void CongratulationsReportHighScoreAndJasonMaskOnce()
    {
        // The saved high score of 500 is below the score of 700, so UpdateHighScore raises the
        // label to 700.
        PlayerPrefs.SetString("highscore", "500");
        Start();
        Gm.score = 700;
        Gm.UpdateHighScore();
        Assert.Equal("HighScore : 700", Ui.highScoreLabel.text);
        // In EasyMode the text announces the new high score but gives no Jason mask reward, and
        // skin1 stays unsaved.
        string text = Congratulate();
        Assert.Contains("YOU GOT NEW HIGHSCORE!", text);
        Assert.DoesNotContain("JASON MASK", text);
        Assert.Equal(0, PlayerPrefs.GetInt("skin1", 0));

        // After switching to ClassicMode, the next opening awards the Jason mask skin and saves
        // skin1 = 1. A third opening no longer mentions it.
        Press("ChangeDifficulty");
        text = Congratulate();
        Assert.DoesNotContain("HIGHSCORE", text);
        Assert.Contains("JASON MASK SKIN", text);
        Assert.Equal(1, PlayerPrefs.GetInt("skin1", 0));
        Assert.DoesNotContain("JASON MASK", Congratulate());

        // Next turns to the second page: support info with the support and rate-us buttons, and
        // the next button and result text hidden.
        Press("Next");
        Assert.True(Ui.supportInfo.activeSelf && Ui.congSupportBtn.activeSelf && Ui.congRateUsBtn.activeSelf);
        Assert.False(Ui.congNextBtn.activeSelf || On(Ui.finalResultText));
    }

    [Fact]
    public void DecliningVideoShowsGameOverFromLevelOne()
    {
        Start();
        // Offering the video shows its panel over the fade. Declining resets the level from 3 to 1
        // and shows game over.
        Ui.WatchVideoChance();
        Assert.True(Ui.watchVideoObj.activeSelf && Ui.blackfadeObj.activeSelf);
        Gm.currentLevel = 3;
        Ui.DontWatchVideo();
        Assert.False(Ui.watchVideoObj.activeSelf);
        Assert.Equal(1, Gm.currentLevel);
        Assert.True(Ui.gameOverObj.activeSelf && Ui.blackfadeObj.activeSelf);
        // After 2.5 seconds the fade is gone and the game is flagged as over.
        Host.Run(2.5f);
        Assert.False(Ui.blackfadeObj.activeSelf);
        Assert.True(Gm.isGameOver);
    }

    static void AssertGems(int n)
    {
        Assert.Equal(n, Gm.currentGems);
        // The -1 default tells a missing key apart from a saved 0 gems.
        Assert.Equal(n, PlayerPrefs.GetInt("gem", -1));
        Assert.Equal(n.ToString(), Ui.gemText.text);
    }

    [Fact]
    public void GemsAreSavedAndOverspendRefused()
    {
        PlayerPrefs.SetInt("gem", 10);
        Start();
        // 10 + 20 = 30, then spending 5 leaves 25. Asking for 26 of 25 returns false and changes
        // nothing, while spending exactly 25 succeeds and leaves 0.
        Gm.IncreaseGems(20);
        AssertGems(30);
        Assert.True(Gm.DecreaseGems(5));
        AssertGems(25);
        Assert.False(Gm.DecreaseGems(26));
        AssertGems(25);
        Assert.True(Gm.DecreaseGems(25));
        AssertGems(0);
    }

    [Fact]
    public void TouchToggleIsSavedAndExitQuits()
    {
        Start();
        Press("StartGame", "PlayGame");
        Host.Run(1);
        // Toggling off hides the touch controls and saves 0. The -1 default proves the key was
        // actually written.
        Press("PauseGame", "Settings", "ToggleTouchControls");
        Assert.False(Ui.touchControlsObj.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("TouchControls", -1));
        Press("ToggleTouchControls");
        Assert.True(Ui.touchControlsObj.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TouchControls", -1));
        // Going back to the main menu doesn't quit; only ExitGame sets quitRequested.
        Press("ExitSettings", "PauseGame", "BackToMainMenu");
        Host.Run(1);
        Assert.False(Application.quitRequested);
        Press("ExitGame");
        Assert.True(Application.quitRequested);
    }
}
