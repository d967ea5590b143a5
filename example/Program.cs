// The start: does the engine's part for the game's scripts. It builds the main scene from the
// game's own classes in code, as the engine would load it (art is blank placeholders), runs it on
// the stand-in engine, and reads the user's buttons from standard input: one a line, a button on
// screen, a UIManager or GameManager method that nothing calls, or "wait SECONDS".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's main scene in code on the Host engine, keeps the built UIManager in ui, and
/// gives Main two helpers: Press, which clicks a button by name, and Visible, which lists what is
/// on screen. The layer numbers are bit positions, so a mask for one layer is 1 shifted by it; for
/// example, GroundLayer 10 gives 1024.
/// </summary>
public static class MainScene
{
    public const int PlayerLayer = 8, EnemyLayer = 9, GroundLayer = 10, WallLayer = 11, ProjectileLayer = 14, OneWayLayer = 15;

    // Which screen each UI part sits on, as the scene nests them.
    static readonly (string parent, string[] parts)[] screens =
    {
        ("inMenuScreen", new[] { "otherObj", "highScoreLabel", "currentDifficultyText" }),
        ("inMapScreen", new[] { "daveSkin", "daveSkinHeader", "daveSkinInfo", "daveSkinSelectBtn", "daveSkinSelectButton", "nextSkinBtn", "previousBtn", "buyButton", "unlockWithGem", "orText", "gemCostText", "chapterImage", "playBtn", "comingSoon", "nextChapter", "previousChapter" }),
        ("loadingObj", new[] { "loadingImage", "loadingBox" }),
        ("settingsObj", new[] { "touchControlBtn" }),
        ("inGameScreen", new[] { "currentTotalChapterScore", "daveHpText", "ammoImage", "bossHealthBar", "touchControlsObj" }),
        ("bossHealthBar", new[] { "bossName", "bossHealth" }),
        ("gameOverObj", new[] { "secondHighScoreLabel" }),
        ("congratulationObj", new[] { "finalResultText", "congNextBtn", "congRateUsBtn", "congSupportBtn", "supportInfo", "currentTotalChapterScore2" }),
    };

    // The buttons on each object of the scene; a press reaches one only while its object is shown.
    static readonly (string on, string[] names)[] buttons =
    {
        ("otherObj", new[] { "StartGame", "ChangeDifficulty", "ExitGame" }),
        ("inMapScreen", new[] { "BackGame" }), ("playBtn", new[] { "PlayGame" }), ("nextSkinBtn", new[] { "NextSkin" }),
        ("previousBtn", new[] { "PreviousSkin" }), ("daveSkinSelectBtn", new[] { "SelectSkin" }), ("buyButton", new[] { "UnlockSkin" }),
        ("nextChapter", new[] { "NextChapter" }), ("previousChapter", new[] { "PreviousChapter" }),
        ("gemText", new[] { "GetGems" }),
        ("inGameScreen", new[] { "PauseGame" }),
        ("pauseObj", new[] { "ResumeGame", "Settings", "BackToMainMenu" }),
        ("settingsObj", new[] { "ExitSettings", "RestartLevel" }), ("touchControlBtn", new[] { "ToggleTouchControls" }),
        ("congratulationObj", new[] { "ShareFB" }), ("congNextBtn", new[] { "Next" }), ("congRateUsBtn", new[] { "RateUS" }), ("congSupportBtn", new[] { "SupportUsUI" }),
        ("watchVideoObj", new[] { "WatchVideo", "DontWatchVideo" }),
        ("GetGemsUI", new[] { "CloseGetGems", "GetFreeGems" }), ("SupportUSUI", new[] { "CLoseSupportUS" }), ("NewCharacterUI", new[] { "CloseNewCharacterUI" }),
    };

    /// <summary>
    /// These panels are switched off after the nesting below, so a part nested in one, such as
    /// bossHealthBar inside inGameScreen, stays hidden with it.
    /// </summary>
    static readonly string[] hidden =
    {
        "inGameScreen", "inMapScreen", "gameOverObj", "pauseObj", "settingsObj", "blackfadeObj", "congratulationObj", "blackfadeObjMenu",
        "watchVideoObj", "NewCharacterUI", "GetGemsUI", "SupportUSUI", "blackBackUI", "bossHealthBar", "loadingObj",
    };

    /// <summary>
    /// Each name becomes a child of touchControlsObj with a TouchButton that sends, for example,
    /// LeftPressed and LeftReleased, the OnScreenController methods of the same names.
    /// </summary>
    static readonly string[] touchButtons = { "Left", "Right", "Up", "Down", "A", "B" };

    /// <summary>
    /// Set inside the Build callback; UIPart, Press and Visible all read it, so they work only
    /// after that callback has run.
    /// </summary>
    public static UIManager ui;

    public static void Build(GameObject level = null)
    {
        // The level is made before Host.Load, outside the callback that makes the rest of the
        // scene.
        level = level ?? DefaultLevel();
        Host.Load(() =>
        {
            ui = new GameObject("UI").AddComponent<UIManager>();
            // The three skins are in the same order as the three prefabs given to
            // GameManager.davePrefab below.
            ui.skins = new[]
            {
                new DaveSkins { SkinId = 0, skinName = "DAVE" },
                new DaveSkins { SkinId = 1, skinName = "JASON MASK", skinType = SkinType.BossUnlock, SkinInfo = "BEAT THE CHAPTER IN CLASSIC MODE" },
                new DaveSkins { SkinId = 2, skinName = "DAVITA", skinType = SkinType.GemUnlock, skinCost = 100 },
            };
            ui.chapterImages = Sprites("chapter", 2);
            // Blank sprites named by index, so a count of 9 gives ammo0 to ammo8.
            ui.ammoSprites = Sprites("ammo", 9);
            ui.davitaAmmotSprites = Sprites("davitaAmmo", 9);
            ui.healthColorLevels = new[] { new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0.5f, 0), new Color(1, 0, 0), new Color(0.5f, 0.5f, 0.5f) };
            Host.FillBlanks(ui);
            // Each part and each screen name must be a public field of UIManager, because UIPart
            // looks it up by name; bossHealthBar is both a part of inGameScreen and the parent of
            // bossName and bossHealth.
            foreach (var (parent, parts) in screens)
                foreach (var part in parts)
                    UIPart(part).transform.SetParent(UIPart(parent).transform);
            foreach (var panel in hidden)
                UIPart(panel).SetActive(false);

            var game = new GameObject("GameManager");
            game.AddComponent<AudioSource>();
            var manager = game.AddComponent<GameManager>();
            manager.davePrefab = new[] { Dave("Dave"), Dave("Dave_JasonMask"), Dave("Davita") };
            manager.levelLoader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
            // A single level, which LevelLoader loads as levels[currentLevel - 1] when
            // currentLevel is 1.
            manager.levelLoader.levels = new[] { level };
            Host.FillBlanks(manager);

            var sound = new GameObject("SoundManager");
            // SoundManager.Awake fetches the AudioSource on its own object, so the source is added
            // first.
            sound.AddComponent<AudioSource>();
            Host.FillBlanks(sound.AddComponent<SoundManager>());

            var input = new GameObject("InputManager").AddComponent<InputManager>();
            // The pad and its buttons sit under ui.touchControlsObj, which is nested in
            // inGameScreen, so they show only with the game screen.
            input.touchControls = Host.Child(ui.touchControlsObj, "OnScreenController").AddComponent<OnScreenController>();
            foreach (var name in touchButtons)
            {
                var button = Host.Child(ui.touchControlsObj, name).AddComponent<TouchButton>();
                button.pressedFunctionName = name + "Pressed";
                button.releaseFunctionName = name + "Released";
            }

            new GameObject("GooglePlayServicesManager").AddComponent<GooglePlayServicesManager>();
        });
    }

    /// <summary>
    /// Reads the UIManager field of that name by reflection, taking a GameObject as it is and a
    /// Component by its gameObject; a name that is not a public field, or a field left null,
    /// throws.
    /// </summary>
    static GameObject UIPart(string field)
    {
        var value = typeof(UIManager).GetField(field).GetValue(ui);
        return value as GameObject ?? ((Component)value).gameObject;
    }

    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    /// <summary>
    /// The 3.7-high box is centred on Dave, so the feet child at -1.86 sits just below its bottom
    /// edge at -1.85.
    /// </summary>
    static GameObject Dave(string name)
    {
        var dave = Host.Prefab(name);
        dave.tag = "Player";
        dave.layer = PlayerLayer;
        dave.AddComponent<BoxCollider2D>().size = new Vector2(1, 3.7f);
        dave.AddComponent<DaveController>().groundedTrans = Host.Child(dave, "feet", 0, -1.86f).transform;
        return dave;
    }

    // A level prefab: the checkpoint, where Dave stands, 1.86 above the ground from x -40 to 40.
    public static Level EmptyLevel()
    {
        var level = Host.Prefab("Level").AddComponent<Level>();
        level.levelMainCheckPoint = Host.Child(level.gameObject, "checkpoint", 0, 1.86f);
        // Centred at (0, -1), 80 wide and 2 high, the ground spans x from -40 to 40 with its top
        // at y 0, so Dave at the checkpoint 1.86 up has his feet at 0.
        Block(level.gameObject, "ground", GroundLayer, 0, -1, 80, 2);
        Host.FillBlanks(level);
        return level;
    }

    static GameObject DefaultLevel()
    {
        var level = EmptyLevel();
        // A zombie at x -7.5 and a thief at x 10, both at the default height of 1.86, and the list
        // of their MonsterControllers is the level's monsters.
        level.monsters = new MonsterController[]
        {
            Monster<ZombieAI>(level.gameObject, "Zombie", -7.5f).GetComponent<MonsterController>(),
            Monster<ThiefAI>(level.gameObject, "Thief", 10).GetComponent<MonsterController>(),
        };
        return level.gameObject;
    }

    /// <summary>
    /// Makes a child at (x, y) with a width by height box collider on the given layer; EmptyLevel
    /// uses it for the ground.
    /// </summary>
    public static BoxCollider2D Block(GameObject parent, string name, int layer, float x, float y, float width, float height)
    {
        var block = Host.Child(parent, name, x, y);
        block.layer = layer;
        var box = block.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    // A monster as a level holds it, feet on the ground, facing left; its AI's probes sit ahead of it.
    public static T Monster<T>(GameObject level, string name, float x, float y = 1.86f) where T : MonoBehaviour
    {
        var go = Host.Child(level, name, x, y);
        go.layer = EnemyLayer;
        // In Unity terms the 3.5 scale stretches the 0.4 by 1 box to 1.4 by 3.5, and it puts
        // groundedTrans at -0.53 local, 1.855 below the centre, near the ground's top for a
        // monster at y 1.86.
        go.transform.localScale = new Vector3(3.5f, 3.5f, 1);
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<AudioSource>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 1f);
        var monster = go.AddComponent<MonsterController>();
        monster.maxSpeed = 2;
        monster.score = 100;
        // Ground only: 1 << 10 is 1024.
        monster.groundMask = 1 << GroundLayer;
        monster.groundedTrans = Host.Child(go, "groundedTrans", 0, -0.53f).transform;
        monster.monster = Host.Child(go, "skeleton").AddComponent<SkeletonAnimation>();
        monster.bitsPrefab = Bits();
        monster.scoreText = Host.Prefab("ScoreText");
        Host.Child(monster.scoreText, "text").AddComponent<TextMesh>();
        monster.projectilePrefab = Knife();
        monster.projectileOffset = new Vector2(0, 1);

        var ai = go.AddComponent<T>();
        // Set skips a field that the AI type lacks, so ZombieAI and ThiefAI share this list; x
        // -0.2 is ahead because the monster faces left, and pointLeft and pointRight are set 0.15
        // to either side, just under the feet.
        Set(ai, "wallCheckUpper", Host.Child(go, "wallCheckUpper", -0.2f, 0.3f).transform);
        Set(ai, "wallCheckMiddle", Host.Child(go, "wallCheckMiddle", -0.2f, 0).transform);
        Set(ai, "platformEdgeCheck", Host.Child(go, "platformEdgeCheck", -0.2f, -0.5f).transform);
        Set(ai, "pointLeft", Host.Child(go, "pointLeft", -0.15f, -0.55f).transform);
        Set(ai, "pointRight", Host.Child(go, "pointRight", 0.15f, -0.55f).transform);
        // The masks are cast to LayerMask because reflection does not convert a plain int into a
        // LayerMask field, and SetValue would throw.
        Set(ai, "platformEdgeMask", (LayerMask)(1 << GroundLayer));
        Set(ai, "onePlatformMask", (LayerMask)(1 << OneWayLayer));
        Set(ai, "playerMask", (LayerMask)(1 << PlayerLayer));
        Set(ai, "wallMask", (LayerMask)(1 << WallLayer));
        Host.FillBlanks(monster);
        Host.FillBlanks(ai);
        return ai;
    }

    /// <summary>
    /// A field missing by name is ignored through the ?. operator, while a value of the wrong type
    /// makes SetValue throw.
    /// </summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field)?.SetValue(target, value);

    /// <summary>
    /// Two inactive bits, whose Animator and Rigidbody2D share an index in anim and body.
    /// </summary>
    static GameObject Bits()
    {
        var bits = Host.Prefab("Bits").AddComponent<BitsController>();
        bits.anim = new Animator[2];
        bits.body = new Rigidbody2D[2];
        for (int i = 0; i < 2; i++)
        {
            var bit = Host.Child(bits.gameObject, "bit" + i);
            bits.anim[i] = bit.AddComponent<Animator>();
            bits.body[i] = bit.AddComponent<Rigidbody2D>();
            bit.SetActive(false);
        }
        return bits.gameObject;
    }

    /// <summary>
    /// A 0.5 trigger box on the projectile layer 14, so it reports overlaps instead of colliding,
    /// and it moves at a maxSpeed of 15.
    /// </summary>
    static GameObject Knife()
    {
        var knife = Host.Prefab("Knife");
        knife.layer = ProjectileLayer;
        knife.AddComponent<Rigidbody2D>();
        var box = knife.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        knife.AddComponent<Projectile>().maxSpeed = 15;
        knife.AddComponent<ProjectileRotate>();
        return knife;
    }

    // Clicks a button, if it is on screen, as the scene's buttons do; a toggle passes its new state.
    // The other methods that take no argument, which nothing in the scripts calls, are called by name.
    // Returns why nothing was pressed, or null.
    public static string Press(string name)
    {
        // A name that is not in the buttons table yields the default tuple, whose on is null, so
        // methods outside the table skip the screen check; activeInHierarchy also needs every
        // parent shown, so PlayGame is refused while inMapScreen is hidden.
        var on = buttons.FirstOrDefault(b => b.names.Contains(name)).on;
        if (on != null && !UIPart(on).activeInHierarchy) return "Not on screen: " + name;
        bool toggle = name == nameof(UIManager.ToggleTouchControls);
        // ui is tried first, so a name that both UIManager and GameManager declare calls
        // UIManager's; DeclaredOnly leaves out the public methods that MonoBehaviour provides.
        foreach (var target in new MonoBehaviour[] { ui, GameManager.instance })
        {
            var method = target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // A plain button must take no parameters, and ToggleTouchControls must take exactly
            // one; any other match is skipped.
            if (method == null || method.GetParameters().Length != (toggle ? 1 : 0)) continue;
            // The toggle flips before the call, so the method gets the new state: isOn false
            // becomes true, and true is passed.
            if (toggle) ui.touchControlBtn.isOn = !ui.touchControlBtn.isOn;
            try { method.Invoke(target, toggle ? new object[] { ui.touchControlBtn.isOn } : null); }
            catch (TargetInvocationException e) { Debug.LogError("Exception: " + e.InnerException); }
            return null;
        }
        return "Not a button: " + name;
    }

    /// <summary>
    /// Lists every shown object under the UI, depth first, with a Text's contents in quotes after
    /// its name, as in: highScoreLabel "12".
    /// </summary>
    public static string Visible() => string.Join(", ", Shown(ui.transform));

    /// <summary>
    /// Only active children are entered, so nothing under a hidden object is listed, even if it is
    /// active itself.
    /// </summary>
    static IEnumerable<string> Shown(Transform parent) =>
        Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(c => c.gameObject.activeSelf)
            .SelectMany(c => new[] { c.GetComponent<Text>() is Text t ? c.name + " \"" + t.text + "\"" : c.name }.Concat(Shown(c)));
}

public static class Program
{
    public static void Main()
    {
        // Resets the Host, builds the scene and runs one frame before the first listing.
        Host.Reset();
        MainScene.Build();
        Host.Frame();
        Console.WriteLine("Visible: " + MainScene.Visible());
        string line;
        // Stops when the game asks to quit or when standard input ends.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            Console.WriteLine("> " + line);
            // Time that passes after a press; a wait line replaces it.
            float seconds = 0.5f;
            // Only a first word of exactly "wait" makes a wait, so "waiting" is tried as a button;
            // "wait 2" parses " 2" as 2 seconds, and a bare "wait" parses "" and is refused.
            string refused = line.Split(' ')[0] != "wait" ? MainScene.Press(line)
                : float.TryParse(line.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? null
                : "Not a number of seconds: " + line;
            // Time runs only for an accepted line, and then the screen is listed; a refused line
            // prints only its reason.
            if (refused == null) Host.Run(seconds);
            Console.WriteLine(refused ?? "Visible: " + MainScene.Visible());
        }
    }
}
