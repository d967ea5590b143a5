/*
 * Checks the game's hooks into outside services: Facebook SDK start-up, sharing and rating from
 * the congratulation panel, the Facebook example Pay dialog, Google Play Games sign-in and
 * achievements, Unity Analytics event data, and the atlas-driven death animation. Tests drive the
 * scene built by MainScene with Host.Frame and Host.Run. They read results from Host.Log,
 * Analytics.events, FB.sharedLinks and Application.openedURLs. Logged filters the log by prefix,
 * and Sent returns the data of the newest event with a given name, so repeated events are judged
 * by their latest occurrence.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// The exact log line expected for each Facebook share.
    /// </summary>
    const string Share = "Facebook shared https://play.google.com/store/apps/details?id=com.dangerous.dave&hl=en \"Dangerous Life of Fred\": This new shooter game is really fun to play. Check it out!";

    static GameManager Game => GameManager.instance;

    static void Start(GameObject level = null)
    {
        MainScene.Build(level);
        Host.Frame();
    }

    /// <summary>
    /// Starts a run and waits half a second so the level and player exist before the test uses
    /// them.
    /// </summary>
    static void Play()
    {
        Game.PlayGame();
        Host.Run(0.5f);
    }

    static IEnumerable<string> Logged(string start) => Host.Log.Where(l => l.StartsWith(start));

    /// <summary>
    /// Last takes the newest matching event and throws if none was sent, which fails the test.
    /// </summary>
    static IDictionary<string, object> Sent(string name) => Analytics.events.Last(e => e.name == name).data;

    [Fact]
    public void FacebookInitSharesAndRates()
    {
        Start();
        // Building the scene first initialises the SDK and then activates the app.
        Assert.Equal(new[] { "Facebook SDK initialised", "Facebook app activated" }, Logged("Facebook"));

        MainScene.Press("OpenCongratulationPanel");
        MainScene.Press("ShareFB");
        // The first share logs the three requested permissions and then the share line.
        Assert.Equal(new[] { "public_profile", "email", "user_friends", Share }, Host.Log.SkipWhile(l => l != "public_profile").Take(4));
        Assert.False(MainScene.ui.congratulationObj.activeSelf);
        Assert.False(MainScene.ui.blackfadeObjMenu.activeSelf);
        Assert.True(MainScene.ui.otherObj.activeSelf);

        Host.Log.Clear();
        // A second share logs only the share, with no permission request, and brings the shared
        // link count to 2.
        MainScene.Press("OpenCongratulationPanel");
        MainScene.Press("ShareFB");
        Assert.Equal(new[] { Share }, Logged("Facebook"));
        Assert.DoesNotContain("public_profile", Host.Log);
        Assert.Equal(2, FB.sharedLinks.Count);
        Assert.False(MainScene.ui.congratulationObj.activeSelf);

        MainScene.Press("OpenCongratulationPanel");
        // Rating goes through the Next button and opens the store page using the market URL
        // scheme.
        MainScene.Press("Next");
        MainScene.Press("RateUS");
        Assert.Equal(new[] { "market://details?id=com.dangerous.dave" }, Application.openedURLs);

        Host.Log.Clear();
        // A second UIManager only activates the app again; it does not initialise the SDK a second
        // time.
        new GameObject("UI2").AddComponent<UIManager>();
        Assert.Equal(new[] { "Facebook app activated" }, Logged("Facebook"));
    }

    /// <summary>
    /// Adds the example Pay component, types the product unless it is null, clicks Call Pay and
    /// steps 0.1 s for the call to finish.
    /// </summary>
    static Facebook.Unity.Example.Pay Pay(string product)
    {
        var pay = new GameObject("Pay").AddComponent<Facebook.Unity.Example.Pay>();
        if (product != null) pay.typed["Product: "] = product;
        pay.clicked = "Call Pay";
        Host.Run(0.1f);
        return pay;
    }

    [Fact]
    public void PaySendsTheTypedProductOnceAndGetsUnpaid()
    {
        var pay = Pay("gems100");
        var empty = Pay(null);
        // Each click logs exactly one call; with nothing typed, the product shows as empty.
        Assert.Equal(new[] { "Facebook Canvas.Pay 1 x 'gems100' (purchaseitem)", "Facebook Canvas.Pay 1 x '' (purchaseitem)" }, Logged("Facebook Canvas"));
        // Both payments return the error "Payment not completed".
        Assert.All(new[] { pay, empty }, p => Assert.Equal("Payment not completed", p.lastResult.Error));
    }

    [Fact]
    public void PlayGamesSignsInAndUnlocksAchievements()
    {
        MainScene.Build();
        Social.Active = new PlayGamesPlatform();
        // Unlocking before the first frame logs no unlock, since sign-in has not run yet.
        GooglePlayServicesManager.instance.UnlockAchievement("ach_test", 100);
        Assert.DoesNotContain("Achievement Unlocked!", Host.Log);

        // The first frame signs in, and Social.Active is still the PlayGamesPlatform.
        Host.Frame();
        var games = Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.Contains("Logged in: True", Host.Log);
        GooglePlayServicesManager.instance.UnlockAchievement("ach_test", 100);
        Assert.Equal(100, games.progress["ach_test"]);
        Assert.Contains("Achievement Unlocked!", Host.Log);
    }

    [Fact]
    public void AnalyticsEventsCarryTheRunAndMoveTheTime()
    {
        Start();
        Play();
        // One monster is killed and the level timer is zeroed; 1 s then passes before the level is
        // completed with 300 points.
        Game.levelLoader.currentLevel.monsters[1].Kill();
        Game.timeSpent = 0;
        Host.Run(1);
        Game.lastLevelScore = 300;
        Game.levelLoader.currentLevel.CompleteLevel();
        // With only one monster killed, completing the level clears canGetMonsterKiller.
        Assert.False(Game.canGetMonsterKiller);
        var level = Sent("LevelComplete");
        // The score is sent as a long, hence 300L.
        Assert.Equal(300L, level["Score"]);
        Assert.Equal(1, level["MonsterKilled"]);
        // TimeSpent is a float compared to 3 decimals, and completing the level resets the level
        // timer to 0.
        Assert.Equal(1, (float)level["TimeSpent"], 3);
        Assert.Equal(0, Game.timeSpent);

        Host.Run(0.5f);
        // Dying 0.5 s later sends 0.5 as TimeSpent, adds it to the total (1 + 0.5 = 1.5) and
        // resets the level timer.
        Game.dave.Die("Zombie_Kill");
        var lost = Sent("LostHealth");
        Assert.Equal("Zombie_Kill", lost["KilledBy"]);
        Assert.Equal(0.5, (float)lost["TimeSpent"], 3);
        Assert.Equal(1.5, Game.totalTimeSpent, 3);
        Assert.Equal(0, Game.timeSpent);

        Game.highScore = 900;
        // Finishing the playthrough sends the high score, 1 death and the 1.5 total, then clears
        // the total.
        Game.DaveCompletedPlaythrough();
        var chapter = Sent("CompletedChapter");
        Assert.Equal(900L, chapter["TotalScore"]);
        Assert.Equal(1, chapter["NumberOfTimesDied"]);
        Assert.Equal(1.5, (float)chapter["TotalTimeSpent"], 3);
        Assert.Equal(0, Game.totalTimeSpent);

        Game.totalTimeSpent = 2;
        // Tracking a video ad leaves the total time as it was, while CompleteGameOver clears it;
        // both events carry 900 and 2.
        Game.TrackWatchVideoAd();
        Assert.Equal(2f, Game.totalTimeSpent);
        Game.CompleteGameOver();
        Assert.Equal(0, Game.totalTimeSpent);
        Assert.All(new[] { Sent("WatchedVideo"), Sent("GameOver") }, d => Assert.Equal(new object[] { 900L, 2f }, new[] { d["TotalScore"], d["TotalTimeSpent"] }));
        // Exactly five events are sent, in this order.
        Assert.Equal(new[] { "LevelComplete", "LostHealth", "CompletedChapter", "WatchedVideo", "GameOver" }, Analytics.events.Select(e => e.name));
    }

    [Fact]
    public void CompleteLevelKeepsMonsterKillerOnlyWhenAllMonstersAreDead()
    {
        var level = MainScene.EmptyLevel();
        level.monsters = new[] { MainScene.Monster<ThiefAI>(level.gameObject, "Thief", 10).GetComponent<MonsterController>() };
        Start(level.gameObject);
        Play();
        Game.levelLoader.currentLevel.monsters[0].Kill();
        // One frame passes after the kill before the level is completed.
        Host.Frame();
        Game.levelLoader.currentLevel.CompleteLevel();
        // With every monster dead, the flag stays set and LevelComplete is the only event sent.
        Assert.True(Game.canGetMonsterKiller);
        Assert.Equal("LevelComplete", Analytics.events.Single().name);
    }

    [Fact]
    public void DeathScreenPlaysTheAtlasFramesHalfASecondApart()
    {
        var atlas = new GameObject("Atlas").AddComponent<ReadAtlas>();
        atlas.xmlFile = new TextAsset("<atlas><sprite n=\"d0\" x=\"10\" y=\"0\" w=\"30\" h=\"200\"/><sprite n=\"d1\" x=\"50\" y=\"9\" w=\"40\" h=\"100\"/><sprite n=\"d2\" x=\"0\" y=\"0\" w=\"64\" h=\"1024\"/></atlas>");
        atlas.deathFile = new Texture2D(512, 1024);
        var screen = atlas.PlayerDeathScreen = new GameObject("Screen").AddComponent<SpriteRenderer>();
        Sprite shown = null;
        // The XML measures y from the top, and the expected rects convert it to 1024 - y - h; for
        // d1 that gives 1024 - 9 - 100 = 915.
        foreach (var rect in new[] { new Rect(10, 824, 30, 200), new Rect(50, 915, 40, 100), new Rect(0, 0, 64, 1024) })
        {
            // Frames change every half second: at 0.48 s the previous sprite (none at first) is
            // still shown, and one more frame brings in the next.
            Host.Run(0.48f);
            Assert.Same(shown, screen.sprite);
            Host.Frame();
            shown = screen.sprite;
            Assert.Equal(rect, shown.rect);
            Assert.Same(atlas.deathFile, shown.texture);
        }
        // After the last frame the animation stays on it and does not loop.
        Host.Run(1);
        Assert.Same(shown, screen.sprite);
    }
}
