/*
 * Checks enemy behaviour by building an empty level, placing monsters and blocks on it with
 * MainScene, starting play and stepping the host clock frame by frame. Add attaches an AI type and
 * returns the MonsterController on the new object. Boss also makes that monster the level's boss
 * with a health value and battle music. Play builds the scene from the level object, so every
 * monster and block must be placed before it is called. Assertions read positions, Dave's life
 * count, the last LostHealth analytics event, audio one-shots and recorded achievement progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MonsterTests : GameTest
{
    static GameManager G => GameManager.instance;

    /// <summary>
    /// y defaults to 1.86, the same height the tests use for Dave standing on the ground.
    /// </summary>
    static MonsterController Add<T>(Level l, string name, float x, float y = 1.86f) where T : MonoBehaviour =>
        MainScene.Monster<T>(l.gameObject, name, x, y).GetComponent<MonsterController>();

    /// <summary>
    /// Names the object after its BossType, so tests can find it by "Jason" or "Freddy". It marks
    /// the monster as the level's boss and gives it a music clip that the boss battle test compares
    /// against.
    /// </summary>
    static MonsterController Boss<T>(Level l, BossType type, int health, float x) where T : MonoBehaviour
    {
        var b = Add<T>(l, type.ToString(), x);
        b.monsterType = MonsterType.Boss;
        b.bossType = type;
        b.health = health;
        l.boss = b;
        l.bossBattleMusic = new AudioClip { name = "bossMusic" };
        return b;
    }

    /// <summary>
    /// Sets the difficulty before PlayGame so the level starts in that mode. The trailing frame
    /// lets play begin before the test steps time.
    /// </summary>
    static void Play(Level l, Difficulty d = Difficulty.EasyMode)
    {
        MainScene.Build(l.gameObject);
        Host.Frame();
        G.currentDifficulty = d;
        G.PlayGame();
        Host.Frame();
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Takes the KilledBy value of the most recent LostHealth event, which is the last thing that
    /// cost Dave a life. Last throws if no such event was logged.
    /// </summary>
    static string KilledBy() => (string)UnityEngine.Analytics.Analytics.events.Last(e => e.name == "LostHealth").data["KilledBy"];

    static Dictionary<string, double> Progress => ((PlayGamesPlatform)Social.Active).progress;

    /// <summary>
    /// Steps at most max / Host.frameTime frames, stopping early once done holds. The final check
    /// is returned, so a condition met on the last frame still counts.
    /// </summary>
    static bool Until(Func<bool> done, float max)
    {
        for (int i = 0; i < max / Host.frameTime && !done(); i++) Host.Frame();
        return done();
    }

    [Fact]
    public void ZombieChasesDaveSeenWithin20AndKillsHimInReach()
    {
        // The zombie 10 units away chases and punches Dave. The one 30 away must stay exactly
        // where it was placed.
        var l = MainScene.EmptyLevel();
        Add<ZombieAI>(l, "Zombie", -10);
        Add<ZombieAI>(l, "FarZombie", -30);
        Play(l);
        var z = Get<MonsterController>("Zombie");
        var far = Get<MonsterController>("FarZombie");
        // Dave starts with 3 lives, so reaching 2 within 6 seconds means one hit landed.
        Assert.True(Until(() => G.daveLife == 2, 6));
        Assert.Equal("Zombie_Kill", KilledBy());
        Assert.Contains(SoundManager.instance.zombiePunch, z.audioSource.oneShots);
        // The zombie stops between 1.5 and 2.6 units short of the origin, within reach of Dave.
        Assert.InRange(z.transform.position.x, -2.6f, -1.5f);
        Assert.Equal(-30, far.transform.position.x);
    }

    [Fact]
    public void ZombieTurnsAtPlatformEdgeAndAtWall()
    {
        var l = MainScene.EmptyLevel();
        MainScene.Block(l.gameObject, "ledge", MainScene.GroundLayer, 20, 9, 10, 2);
        MainScene.Block(l.gameObject, "wall", MainScene.WallLayer, 22.5f, 12, 1, 4);
        // The zombie starts on the ledge walking left.
        Add<ZombieAI>(l, "Zombie", 17, 11.86f).xSpeed = -1;
        Play(l);
        var z = Get<MonsterController>("Zombie");
        float min = 99, max = -99;
        int turns = 0;
        // last starts at the initial xSpeed of -1, so the starting direction isn't counted as a
        // turn. The loop header advances both time and the frame.
        for (float last = -1, t = 0; t < 6; t += Host.frameTime, Host.Frame())
        {
            min = Math.Min(min, z.transform.position.x);
            max = Math.Max(max, z.transform.position.x);
            if (z.xSpeed != last) turns++;
            last = z.xSpeed;
        }
        // Over six seconds the zombie stays within these bounds and reverses at least three times,
        // turning at the ledge edge and before the wall.
        Assert.InRange(min, 15, 16.5f);
        Assert.InRange(max, 18.5f, 19.6f);
        Assert.True(turns >= 3);
    }

    [Fact]
    public void ZombieAndJasonWalkDownOneWayPlatformToDaveBelow()
    {
        var l = MainScene.EmptyLevel();
        // Three one-way platforms sit at x -5, 5 and 25.
        foreach (var x in new[] { -5f, 5f, 25f })
            MainScene.Block(l.gameObject, "oneWay", MainScene.OneWayLayer, x, 0.65f, 4, 0.5f);
        Boss<JasonAI>(l, BossType.Jason, 4, -5).transform.localPosition = new Vector3(-5, 2.76f, 0);
        Add<ZombieAI>(l, "Zombie", 5, 2.76f);
        Add<ZombieAI>(l, "FarZombie", 25, 2.76f);
        // Within 0.4 seconds, Jason and the nearer zombie drop through to ground height 1.86, and
        // the zombie walks left with a non-kinematic body. The zombie at 25 stays on its platform
        // at 2.76.
        Play(l);
        Host.Run(0.4f);
        Assert.Equal(1.86f, Get<Transform>("Jason").position.y, 3);
        Assert.Equal(1.86f, Get<Transform>("Zombie").position.y, 3);
        Assert.Equal(-1, Get<MonsterController>("Zombie").xSpeed);
        Assert.False(Get<MonsterController>("Zombie").body.isKinematic);
        Assert.Equal(2.76f, Get<Transform>("FarZombie").position.y, 3);
    }

    [Fact]
    public void ZombieAndJasonStepDownOneUnitWhereNoGroundIsWithinIt()
    {
        var l = MainScene.EmptyLevel();
        // Each one-way platform has a solid shelf under it. Monsters that step down through the
        // platform land on the shelf and end between 3.86 and 5.3, not on the ground.
        foreach (var x in new[] { -5f, 5f })
        {
            MainScene.Block(l.gameObject, "shelf", MainScene.GroundLayer, x, 1.5f, 4, 1);
            MainScene.Block(l.gameObject, "oneWay", MainScene.OneWayLayer, x, 4.15f, 4, 0.5f);
        }
        Boss<JasonAI>(l, BossType.Jason, 4, -5).transform.localPosition = new Vector3(-5, 6.26f, 0);
        Add<ZombieAI>(l, "Zombie", 5, 6.26f);
        Play(l);
        Host.Run(1);
        Assert.InRange(Get<Transform>("Jason").position.y, 3.86f, 5.3f);
        Assert.InRange(Get<Transform>("Zombie").position.y, 3.86f, 5.3f);
    }

    [Fact]
    public void SpiderMovesToDaveInVicinityAndKillsHimWithLunge()
    {
        var l = MainScene.EmptyLevel();
        // The ceilings give the spiders something overhead. The high ceiling holds a second spider
        // at y 12.
        MainScene.Block(l.gameObject, "ceiling", MainScene.GroundLayer, 0, 8.36f, 80, 1);
        MainScene.Block(l.gameObject, "highCeiling", MainScene.GroundLayer, 6, 14.36f, 12, 1);
        foreach (var (name, x, y) in new[] { ("Spider", -5f, 6f), ("HighSpider", 6f, 12f) })
        {
            var s = MainScene.Monster<SpiderAI>(l.gameObject, name, x, y);
            // The negative y scale turns each spider upside down. FreezePositionY keeps it at its
            // height while it moves sideways.
            s.transform.localScale = new Vector3(3.5f, -3.5f, 1);
            s.gameObject.AddComponent<CircleCollider2D>();
            s.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
            s.spiderAttackTrans.localPosition = new Vector3(0, 1, 0);
        }
        Play(l);
        var spider = Get<SpiderAI>("Spider");
        // The low spider reaches Dave and kills him with a lunge. It ends within 0.3 of x 0 at
        // height 6, with its box collider off and the attack animation shown, while the high
        // spider never moves from x 6.
        Assert.True(Until(() => G.daveLife == 2, 4));
        Assert.Equal("Spider_Kill", KilledBy());
        Assert.InRange(spider.transform.position.x, -0.3f, 0.3f);
        Assert.Equal(6, spider.transform.position.y, 3);
        Assert.False(spider.GetComponent<BoxCollider2D>().enabled);
        Assert.True(spider.spiderAttackanim.gameObject.activeSelf);
        Assert.Equal(6, Get<Transform>("HighSpider").position.x);
    }

    [Fact]
    public void ThiefThrowsKnifeAtDaveAheadWithin18AndItKillsHim()
    {
        var l = MainScene.EmptyLevel();
        // One thief stands 10 units ahead, one 20 ahead and one 10 behind. Only the first should
        // throw.
        foreach (var (name, at) in new[] { ("Thief", 10f), ("FarThief", 20f), ("BackThief", -10f) })
            Add<ThiefAI>(l, name, at).fireRate = 10; // a throw leaves canFire > 0
        Play(l);
        // The knife appears at height 2.86, moves more than one unit toward lower x in 0.1 seconds
        // with a negative z tilt, and is destroyed once it hits Dave.
        Assert.True(Until(() => GameObject.Find("Knife(Clone)"), 5));
        var knife = GameObject.Find("Knife(Clone)");
        float x = knife.transform.position.x;
        Assert.Equal(2.86f, knife.transform.position.y, 3);
        Host.Run(0.1f);
        Assert.True(knife.transform.position.x < x - 1);
        Assert.True(knife.transform.eulerAngles.z < 0);
        Assert.True(Until(() => G.daveLife == 2, 1));
        Assert.Equal("Thief_Kill", KilledBy());
        Assert.False(knife);
        Host.Run(0.3f);
        // The knife sound plays on the SoundManager's own AudioSource.
        Assert.Contains(SoundManager.instance.knifeAttack, SoundManager.instance.GetComponent<AudioSource>().oneShots);
        Assert.True(Get<MonsterController>("Thief").canFire > 0);
        Assert.True(Get<MonsterController>("FarThief").canFire <= 0);
        Assert.True(Get<MonsterController>("BackThief").canFire <= 0);
    }

    [Fact]
    public void AreaDamageKillsDaveOnEntry()
    {
        var l = MainScene.EmptyLevel();
        // A 2×2 trigger on layer 0 centred at x 6. Dave is unharmed for 0.2 seconds, and moving
        // him into it costs one life in a single frame.
        var zone = MainScene.Block(l.gameObject, "spikes", 0, 6, 1, 2, 2);
        zone.isTrigger = true;
        zone.gameObject.AddComponent<AreaDamage>().attackerName = "Freddy_Kill_Melee";
        Play(l);
        Host.Run(0.2f);
        Assert.Equal(3, G.daveLife);
        G.dave.transform.position = new Vector3(6, 1.86f, 0);
        Host.Frame();
        Assert.Equal(2, G.daveLife);
        // The kill is logged under the attackerName set on the AreaDamage component.
        Assert.Equal("Freddy_Kill_Melee", KilledBy());
    }

    [Fact]
    public void KillBurstsBitsAndScoresOnce()
    {
        var l = MainScene.EmptyLevel();
        Add<ZombieAI>(l, "Zombie", -30);
        Add<ThiefAI>(l, "Thief", 30).score = 40;
        Host.Child(l.gameObject, "burst", 25, 5);
        Play(l);
        var z = Get<MonsterController>("Zombie");
        // The first Damage returns true but spawns no Bits. The second call is the kill.
        Assert.True(z.Damage());
        Assert.Null(GameObject.Find("Bits(Clone)"));
        z.Damage();
        var bits = Get<BitsController>("Bits(Clone)");
        // The bits burst where the zombie stood, and the kill is worth 100 points. The points show
        // as floating score text and are added to lastLevelScore and the kill count.
        Assert.Equal(-30, bits.transform.position.x);
        Assert.Equal("100", GameObject.Find("ScoreText(Clone)").GetComponentInChildren<TextMesh>().text);
        Assert.Equal(100, G.lastLevelScore);
        Assert.Equal(1, G.numberOfMonsterKilledPerLevel);
        Assert.Equal("Death", z.monster.state.GetCurrent(0).Animation);
        // Half a second later the two bits have flown left and right of -30, and one has risen
        // above 7. The corpse lasts until about 1.1 seconds, the score text goes with it, and the
        // bits are gone by 2.1 seconds.
        Host.Run(0.5f);
        Assert.True(bits.body[0].transform.position.x > -29 && bits.body[1].transform.position.x < -31);
        Assert.True(bits.body[0].transform.position.y > 7);
        Assert.True(z);
        Host.Run(0.6f);
        Assert.False(z);
        Assert.Null(GameObject.Find("ScoreText(Clone)"));
        Host.Run(1f);
        Assert.False(bits);
        var t = Get<MonsterController>("Thief");
        // Passing a source object places the bits at the source's x (25), not the thief's. The
        // thief's score of 40 brings the level score to 100 + 40 = 140.
        t.Damage(GameObject.Find("burst"));
        Assert.Equal(25, Get<Transform>("Bits(Clone)").position.x);
        Assert.Equal(140, G.lastLevelScore);
        Host.Frame();
        Assert.False(t);
    }

    [Fact]
    public void EnemyKilledWhileWindingUpLandsNoHit()
    {
        var l = MainScene.EmptyLevel();
        Add<ZombieAI>(l, "Zombie", -10);
        Boss<JasonAI>(l, BossType.Jason, 6, 14);
        Play(l);
        // Health 3 is where JasonThrowsAxeOnlyAtHalfHealth sees axe throws begin, so Jason's
        // wind-up here can be a ranged attack.
        Get<MonsterController>("Jason").health = 3;
        foreach (var enemy in new[] { Get<MonsterController>("Jason"), Get<MonsterController>("Zombie") })
        {
            // For each enemy the test waits until it is mid-action, then kills it with one hit.
            // Half a second later no knife exists and Dave still has all 3 lives.
            Assert.True(Until(() => enemy.inAction, 6));
            enemy.health = 1;
            Assert.True(enemy.Damage());
            Host.Run(0.5f);
            Assert.Null(GameObject.Find("Knife(Clone)"));
            Assert.Equal(3, G.daveLife);
        }
    }

    [Fact]
    public void MonsterFarFromDaveOrWithoutDaveStaysFrozen()
    {
        var l = MainScene.EmptyLevel();
        Add<ThiefAI>(l, "FarThief", 40.5f).xSpeed = -1;
        Add<ThiefAI>(l, "Thief", 30).xSpeed = -1;
        Play(l);
        var far = Get<MonsterController>("FarThief");
        var near = Get<MonsterController>("Thief");
        Host.Run(1);
        // The thief at 40.5 never moves, with a kinematic body and a disabled animator. The one at
        // 30 walks left more than 1.5 units in a second.
        Assert.Equal(40.5f, far.transform.position.x);
        Assert.True(far.body.isKinematic);
        Assert.False(far.anim.enabled);
        Assert.True(near.transform.position.x < 28.5f);
        // Unity's Destroy takes effect after the current frame, hence the frame before the
        // position is sampled. With Dave gone, the near thief stops and turns kinematic.
        UnityEngine.Object.Destroy(G.dave.gameObject);
        Host.Frame();
        float x = near.transform.position.x;
        Host.Run(1);
        Assert.Equal(x, near.transform.position.x);
        Assert.True(near.body.isKinematic);
    }

    [Fact]
    public void JasonBossBattleShowsBarEnragesOnHitAndEndsBossModeWhenKilled()
    {
        var l = MainScene.EmptyLevel();
        MainScene.Block(l.gameObject, "wall", MainScene.WallLayer, -6, 3, 1, 6); // keeps Jason off Dave
        Boss<JasonAI>(l, BossType.Jason, 6, -20);
        // In ClassicMode, 0.3 seconds is enough for boss mode to begin: boss music plays, Jason
        // laughs and the health bar shows his name at full fill in the first colour level.
        Play(l, Difficulty.ClassicMode);
        Host.Run(0.3f);
        var j = Get<MonsterController>("Jason");
        var ai = j.GetComponent<JasonAI>();
        var lvl = G.levelLoader.currentLevel;
        var music = SoundManager.instance.GetComponent<AudioSource>();
        var ui = MainScene.ui;
        Assert.Equal(LevelMode.BossMode, lvl.levelMode);
        Assert.True(G.bossActivated);
        Assert.True(music.clip == lvl.bossBattleMusic && music.isPlaying);
        Assert.Contains(ai.jasonLaugh, j.audioSource.oneShots);
        Assert.True(ui.bossHealthBar.activeSelf);
        Assert.Equal("Jason", ui.bossName.text);
        Assert.Equal(1, ui.bossHealth.fillAmount);
        Assert.Equal(ui.healthColorLevels[0], ui.bossHealth.color);
        // From 5 health the first hit lands and drops him to 4. An immediate second hit is
        // refused.
        j.health = 5;
        Assert.True(j.Damage());
        Assert.False(j.Damage());
        Assert.Equal(4, j.health);
        Assert.Contains(ai.jasonHurt, j.audioSource.oneShots);
        Host.Frame();
        // The bar fill is health over 6, so 4/6. While enraged the bar uses colour level 4 and
        // maxSpeed is 7.
        Assert.Equal(4 / 6f, ui.bossHealth.fillAmount);
        Assert.Equal(ui.healthColorLevels[4], ui.bossHealth.color);
        Assert.Equal(7, j.maxSpeed);
        // Jason is still enraged at 4.8 seconds and calm by 5. Calm means colour level 1 and
        // maxSpeed 4, and the wall has kept Dave unhurt.
        Host.Run(4.8f);
        Assert.True(ai.isEnraged);
        Host.Run(0.2f);
        Assert.False(ai.isEnraged);
        Assert.Equal(ui.healthColorLevels[1], ui.bossHealth.color);
        Assert.Equal(4, j.maxSpeed);
        Assert.Equal(3, G.daveLife);
        // The killing blow ends boss mode, stops the music and plays the death sound. With skin 0
        // in ClassicMode it reports exactly two achievements, and the keys are sorted so
        // dictionary order doesn't matter.
        j.health = 1;
        Assert.True(j.Damage());
        Assert.False(G.bossActivated);
        Assert.Equal(LevelMode.None, lvl.levelMode);
        Assert.False(music.isPlaying);
        Assert.Contains(ai.jasonDeath, j.audioSource.oneShots);
        Assert.Equal(new[] { GPGSIds.achievement_dangerous_dave, GPGSIds.achievement_killed_the_killer }, Progress.Keys.OrderBy(k => k));
        // The bar hides on the next frame, Jason is gone after a second, and the kill adds 100 to
        // the level score.
        Host.Frame();
        Assert.False(ui.bossHealthBar.activeSelf);
        Host.Run(1);
        Assert.False(j);
        Assert.Equal(100, G.lastLevelScore);
    }

    [Fact]
    public void JasonDeathReportsAchievementsBySkinAndDifficulty()
    {
        var l = MainScene.EmptyLevel();
        Boss<JasonAI>(l, BossType.Jason, 4, -20);
        Play(l);
        var ai = Get<JasonAI>("Jason");
        // Each row gives a skin, a difficulty and the exact achievement ids that Death should
        // report. Skin 2 in ClassicMode reports none.
        foreach (var (skin, d, ids) in new[]
        {
            (0, Difficulty.EasyMode, new[] { GPGSIds.achievement_killed_the_killer }),
            (1, Difficulty.ClassicMode, new[] { GPGSIds.achievement_jason_vs_jason }),
            (2, Difficulty.ClassicMode, new string[0]),
        })
        {
            // Progress is cleared before each call, so only that call's reports are compared.
            Progress.Clear();
            G.currentSkinIndex = skin;
            G.currentDifficulty = d;
            ai.Death();
            Assert.Equal(ids, Progress.Keys);
        }
    }

    [Fact]
    public void JasonThrowsAxeOnlyAtHalfHealth()
    {
        var l = MainScene.EmptyLevel();
        Boss<JasonAI>(l, BossType.Jason, 4, -14);
        Play(l);
        var j = Get<MonsterController>("Jason");
        // totalHealth is 6 even though Boss was given 4.
        Assert.Equal(6, j.totalHealth);
        // At 4 health no axe appears in a second. At 3 an axe, spawned as Knife(Clone), hits Dave
        // within 2 seconds and is logged as ranged.
        j.health = 4;
        Host.Run(1);
        Assert.Null(GameObject.Find("Knife(Clone)"));
        j.health = 3;
        Assert.True(Until(() => G.daveLife == 2, 2));
        Assert.Equal("Jason_Kill_Range", KilledBy());
        Assert.Contains(j.GetComponent<JasonAI>().axeAttack, j.audioSource.oneShots);
    }

    [Fact]
    public void FreddyDodgesWhileFastAndHisMeleeOpensHitWindow()
    {
        var l = MainScene.EmptyLevel();
        Boss<FreddyAI>(l, BossType.Freddy, 2, -12);
        Play(l);
        var f = Get<MonsterController>("Freddy");
        var ai = f.GetComponent<FreddyAI>();
        // While fast, Freddy refuses the hit, keeps his health and dodges.
        Assert.False(f.Damage());
        Assert.Equal(2, f.health);
        Assert.True(f.inAction && f.anim.GetBool("Dodge"));
        // Once he slows, Dave is moved to x -38 and the hit lands.
        Assert.True(Until(() => !ai.isFast, 4));
        G.dave.transform.position = new Vector3(-38, 1.86f, 0);
        Assert.True(f.Damage());
        Assert.Equal(1, f.health);
        // Freddy is still slow 1.2 seconds later, so a second hit kills him. The death plays the
        // jasonDeath clip from FreddyAI and ends boss mode.
        Host.Run(1.2f);
        Assert.False(ai.isFast);
        Assert.True(f.Damage());
        Assert.Contains(ai.jasonDeath, f.audioSource.oneShots);
        Assert.Equal(LevelMode.None, G.levelLoader.currentLevel.levelMode);
        Host.Run(0.1f);
        // Within 0.1 seconds isFast is set again, and Dave has lost no life throughout.
        Assert.True(ai.isFast);
        Assert.Equal(3, G.daveLife);
    }

    [Fact]
    public void FreddyPhaseOutTeleportsWithinPointsAndSummonsImpalesAtHalfHealth()
    {
        var l = MainScene.EmptyLevel();
        l.levelMainCheckPoint.transform.localPosition = new Vector3(0, 5, 0); // out of Freddy's sight
        var boss = Boss<FreddyAI>(l, BossType.Freddy, 4, -20);
        // Teleport points sit at x 10 and -10, and Impale is the projectile the phase-out can
        // summon.
        boss.GetComponent<FreddyAI>().teleportPoints = new[] { Host.Child(l.gameObject, "right", 10).transform, Host.Child(l.gameObject, "left", -10).transform };
        boss.projectilePrefab = Host.Prefab("Impale");
        Play(l);
        var f = Get<MonsterController>("Freddy");
        var impales = new HashSet<GameObject>();
        // Calls PhaseOut and runs a frame, after which Y is frozen as well as rotation. It then
        // waits up to 12 seconds for the action to end, collecting every Impale clone seen. A
        // HashSet keeps the same clone from being counted once per frame.
        void PhaseOut()
        {
            f.GetComponent<FreddyAI>().PhaseOut();
            Host.Frame();
            Assert.Equal(RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY, f.body.constraints);
            Assert.True(Until(() => { if (GameObject.Find("Impale(Clone)") is GameObject i) impales.Add(i); return !f.inAction; }, 12));
            // Freddy reappears between the teleport points at ground height, with only rotation
            // frozen.
            Assert.InRange(f.transform.position.x, -10, 10);
            Assert.Equal(1.86f, f.transform.position.y, 3);
            Assert.Equal(RigidbodyConstraints2D.FreezeRotation, f.body.constraints);
        }
        PhaseOut();
        // At full health the phase-out summons no impales.
        Assert.Empty(impales);
        f.health = 2;
        // Seeding Random makes the second phase-out's summons repeat from run to run. At health 2
        // it yields two impales, both at x 0.
        UnityEngine.Random.InitState(0);
        PhaseOut();
        Assert.Equal(2, impales.Count);
        Assert.All(impales, i => Assert.Equal(0, i.transform.position.x));
    }
}
