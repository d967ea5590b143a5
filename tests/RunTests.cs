/*
 * Drives full game runs in the scene built by MainScene, advancing simulated time with Host.Frame
 * and Host.Run and then checking the GameManager singleton, the UI objects, the music AudioSource
 * and the recorded analytics events. Each test builds the scene and steps one frame, optionally
 * with a custom level. It then calls PlayGame, and in some tests ui.StartGame first, and waits for
 * the level to load. The tests cover starting a run, losing every life, the pause menu's restart
 * and return-to-menu paths, and touch versus axis input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so it is read again on each access and follows the instance from the
    /// latest MainScene.Build.
    /// </summary>
    static GameManager Game => GameManager.instance;

    /// <summary>
    /// Passes the optional level on to MainScene.Build, then steps a single frame so the scene's
    /// components have run once before the test acts.
    /// </summary>
    static void Start(GameObject level = null)
    {
        MainScene.Build(level);
        Host.Frame();
    }

    /// <summary>
    /// Music plays through the AudioSource on the SoundManager object, so clip and playing state
    /// are read there.
    /// </summary>
    static AudioSource Music => SoundManager.instance.GetComponent<AudioSource>();

    [Fact]
    public void NewRunLoadsTheFirstLevelWithTheSelectedSkin()
    {
        Start();
        // Skin 2 and a nonzero score are set before PlayGame to show that the skin picks the
        // spawned player prefab and that the score is reset to 0.
        Game.currentSkinSelected = 2;
        Game.score = 500;
        Game.PlayGame();
        Host.Run(0.4f);

        var level = Game.levelLoader.currentLevel;
        Assert.Equal("Level(Clone)", level.name);
        Assert.Equal("Davita(Clone)", Game.dave.name);
        // The player spawns on the level's main checkpoint.
        Assert.Equal(level.levelMainCheckPoint.transform.position, Game.dave.transform.position);
        Assert.Equal(0, Game.score);
        Assert.False(Game.isGameOver);
        Assert.True(MainScene.ui.inGameScreen.activeSelf);
        Assert.False(MainScene.ui.inMenuScreen.activeSelf);
        Assert.Same(level.backGroundMusic, Music.clip);
        Assert.True(Music.isPlaying && Music.loop);
        // During play every monster body is non-kinematic; the game-over test checks that they are
        // frozen afterwards.
        Assert.All(level.monsters, m => Assert.False(m.body.isKinematic));
    }

    [Fact]
    public void ThreeDeathsEndInTheGameOverAndTheMenu()
    {
        var level = MainScene.EmptyLevel();
        // One zombie gives the level a single monster whose freezing can be checked at game over.
        level.monsters = new[] { MainScene.Monster<ZombieAI>(level.gameObject, "Zombie", -30).GetComponent<MonsterController>() };
        Start(level.gameObject);
        MainScene.ui.StartGame();
        Game.PlayGame();
        Host.Run(0.5f);

        // Starting from 3 lives, the loop handles two deaths, so the expected life count is 2 and
        // then 1.
        for (int life = 2; life >= 1; life--)
        {
            var dave = Game.dave;
            Game.lastLevelScore = 40;
            // Die is called twice in a row, yet lives drop by only one, so a second death before
            // the respawn has no effect.
            dave.Die("Zombie_Kill");
            dave.Die("Zombie_Kill");
            Assert.Equal(life, Game.daveLife);
            Assert.Equal(life.ToString(), MainScene.ui.daveHpText.text);
            // After 1.5 s a new player object replaces the dead one and the pending level score is
            // back to 0.
            Host.Run(1.5f);
            Assert.NotEqual(dave, Game.dave);
            Assert.Equal(0, Game.lastLevelScore);
        }
        Assert.False(Game.canGetUntouchable);

        // The third death, with 70 points pending, ends the game; those 70 points become the saved
        // high score below.
        Game.lastLevelScore = 70;
        Game.dave.Die("Thief_Kill");
        Host.Run(0.1f);
        var zombie = Game.levelLoader.currentLevel.monsters[0];
        Assert.True(MainScene.ui.gameOverObj.activeSelf);
        // At game over, monsters are frozen with kinematic bodies and disabled animators.
        Assert.True(zombie.body.isKinematic && !zombie.anim.enabled);

        // After 2.5 s more the game is back in the menu: lives reset to 3, deaths counted as 3 and
        // the player object destroyed.
        Host.Run(2.5f);
        Assert.Equal(3, Game.daveLife);
        Assert.Equal(3, Game.numberOfTimesDied);
        Assert.True(Game.dave == null);
        Assert.False(MainScene.ui.gameOverObj.activeSelf);
        Assert.True(MainScene.ui.inMenuScreen.activeSelf && MainScene.ui.otherObj.activeSelf);
        Assert.Equal("HighScore : 70", MainScene.ui.highScoreLabel.text);
        Assert.Equal("70", PlayerPrefs.GetString("highscore"));
        Assert.Same(SoundManager.instance.menuMusic, Music.clip);
        // One LostHealth event is sent per death, the third included, and GameOver follows.
        Assert.Equal(new[] { "LostHealth", "LostHealth", "LostHealth", "GameOver" }, Analytics.events.Select(e => e.name));
    }

    [Fact]
    public void PauseMenuRestartsOrBanksTheLevel()
    {
        Start(MainScene.EmptyLevel().gameObject);
        MainScene.ui.StartGame();
        Game.PlayGame();
        Host.Run(0.5f);
        var first = Game.levelLoader.currentLevel;
        Game.lastLevelScore = 300;
        // Restarting from pause restores the time scale to 1, discards the 300 pending points and
        // loads a new level instance.
        MainScene.ui.PauseGame();
        MainScene.ui.RestartLevel();
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Game.lastLevelScore);
        Assert.NotEqual(first, Game.levelLoader.currentLevel);

        // Going back to the menu instead banks the 250 pending points as the high score, ends the
        // game and unloads the level.
        Game.lastLevelScore = 250;
        MainScene.ui.PauseGame();
        MainScene.ui.BackToMainMenu();
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(250, Game.highScore);
        Assert.True(Game.isGameOver);
        Assert.True(MainScene.ui.inMenuScreen.activeSelf && MainScene.ui.otherObj.activeSelf);
        Assert.True(Game.levelLoader.currentLevel == null);
    }

    [Fact]
    public void TouchButtonsDriveTheInputUnlessTheyAreOff()
    {
        Start();
        var input = InputManager.instance;
        // The touch buttons are found as siblings of touchControls under the same parent.
        var pad = input.touchControls.transform.parent;
        MainScene.ui.inGameScreen.SetActive(true);
        UnityEngine.UI.Button Button(string name) =>
            Enumerable.Range(0, pad.childCount).Select(pad.GetChild).First(t => t.name == name).GetComponent<TouchButton>();

        // With Left and A held, two frames later xAxis is -1 and A reports a press.
        Button("Left").held = true;
        Button("A").held = true;
        Host.Frame();
        Host.Frame();
        Assert.Equal(-1, input.xAxis);
        Assert.True(input.buttonADown);
        // buttonADown is true only on the press frame; keeping A held for another frame clears it.
        Host.Frame();
        Assert.False(input.buttonADown);
        Button("Left").held = false;
        Button("A").held = false;
        Host.Frame();
        Host.Frame();
        Assert.Equal(0, input.xAxis);

        // With touch controls off, the held Right button is ignored: xAxis follows the Horizontal
        // axis at -0.5 and Fire1 acts as the A button.
        MainScene.ui.touchControlBtn.isOn = false;
        MainScene.ui.ToggleTouchControls(false);
        Button("Right").held = true;
        Input.SetAxis("Horizontal", -0.5f);
        Input.SetButton("Fire1", true);
        Host.Frame();
        Assert.Equal(-0.5f, input.xAxis);
        Assert.True(input.buttonADown);
        Host.Frame();
        Assert.False(input.buttonADown);
    }
}
