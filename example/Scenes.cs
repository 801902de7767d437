// The host's part: builds the scenes as Unity's scene files would, with the names and wiring the scripts look up.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scenes {
    /// <summary>
    /// The hero's groundLayer mask is built from GroundLayer, so the tile prefab's layer and that
    /// mask must stay the same number.
    /// </summary>
    const int HeroLayer = 8, GroundLayer = 9, EnemyLayer = 10;

    /// <summary>
    /// These names must match the scene names set on Game below and the "Game" that Program loads.
    /// "Credits" builds an empty scene.
    /// </summary>
    public static void Register() {
        SceneManager.Register("Game", GameScene);
        SceneManager.Register("MainTitle", MainTitleScene);
        SceneManager.Register("Settings", SettingsScene);
        SceneManager.Register("Credits", () => { });
        SceneManager.Register("Results", ResultsScene);
    }

    /// <summary>
    /// The parent is set before activation, so an object created inactive, such as a prefab
    /// template, never runs as active.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Text MakeText(string name, GameObject parent) { return Make(name, parent).AddComponent<Text>(); }

    static GameObject MakeImage(string name, GameObject parent) {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        return go;
    }

    static void GameScene() {
        GameObject gameGO = Make("Game");
        Game game = gameGO.AddComponent<Game>();
        game.menuTitleSceneName = "MainTitle";
        game.settingsSceneName = "Settings";
        game.creditsSceneName = "Credits";
        game.resultsSceneName = "Results";
        // The three systems live on the Game object itself and are reached through its fields.
        game._characterSystem = gameGO.AddComponent<CharacterSystem>();
        game._economySystem = gameGO.AddComponent<EconomySystem>();
        game._rewardSystem = gameGO.AddComponent<RewardSystem>();

        // Prefabs are inactive templates.
        GameObject tile = Make("Tile", null, false);
        // The kinematic, gravity-free body is what TileDestroyer takes as a resting tile.
        tile.layer = GroundLayer;
        tile.AddComponent<BoxCollider2D>();
        Rigidbody2D tileBody = tile.AddComponent<Rigidbody2D>();
        tileBody.bodyType = RigidbodyType2D.Kinematic;
        tileBody.gravityScale = 0;
        tile.AddComponent<Tile>();
        tile.AddComponent<Jumpable>();
        GameObject enemy = Make("Enemy", null, false);
        // The "Enemy" tag and the trigger collider let Enemy.OnTriggerEnter2D react when the hero
        // touches it.
        enemy.tag = "Enemy";
        enemy.layer = EnemyLayer;
        BoxCollider2D enemyBox = enemy.AddComponent<BoxCollider2D>();
        enemyBox.size = new Vector2(0.5f, 0.5f);
        enemyBox.isTrigger = true;
        enemy.AddComponent<Enemy>();
        game._characterSystem.TilePrefab = tile;
        game._characterSystem.EnemyPrefab = enemy;
        // Character 0 is free and unlocked, and characters 1 and 2 cost 100 and 250.
        // GetNextLockedCharacter walks this array in order, so 1 is offered before 2.
        game._characterSystem.Characters = new[] { Character(0, 0, true), Character(1, 100, false), Character(2, 250, false) };

        GameObject heroGO = Make("Hero");
        heroGO.layer = HeroLayer;
        heroGO.AddComponent<Rigidbody2D>().gravityScale = 1.5f;
        heroGO.AddComponent<CircleCollider2D>().radius = 0.25f;
        Hero hero = heroGO.AddComponent<Hero>();
        // With GroundLayer 9 the mask is 1 << 9 = 512, which selects only the tile layer.
        hero.groundLayer = 1 << GroundLayer;
        hero.jumpForce = 250;
        // The punch trigger sits 0.75 units ahead of the hero's centre and is 1 by 0.5 units in
        // size.
        GameObject punch = Make("PunchArea", heroGO);
        punch.transform.localPosition = new Vector3(0.75f, 0, 0);
        BoxCollider2D punchBox = punch.AddComponent<BoxCollider2D>();
        punchBox.size = new Vector2(1, 0.5f);
        punchBox.isTrigger = true;
        punch.AddComponent<PunchArea>();

        GameObject world = Make("Scenario");
        // The first tile is laid at this position, 0.75 units below the origin.
        world.AddComponent<Scenario>().startPosition = new Vector3(0, -0.75f, 0);
        world.AddComponent<TileDestroyer>();
        world.AddComponent<FlipWorld>();
        // CameraBhvr.Start takes its offset from this position, so the z of -10 and the height set
        // here fix the view for the whole run.
        Make("Camera").AddComponent<CameraBhvr>().transform.localPosition = new Vector3(0, 0, -10);

        SoundsManager sounds = Make("SoundsManager").AddComponent<SoundsManager>();
        sounds.Jump = Make("Jump", sounds.gameObject).AddComponent<AudioSource>();
        sounds.GetHit = Make("GetHit", sounds.gameObject).AddComponent<AudioSource>();
        sounds.HitEnemy = Make("HitEnemy", sounds.gameObject).AddComponent<AudioSource>();
        sounds.CornerChange = Make("CornerChange", sounds.gameObject).AddComponent<AudioSource>();
        sounds.Click = Make("Click", sounds.gameObject).AddComponent<AudioSource>();
        sounds.Steps = Make("Steps", sounds.gameObject).AddComponent<AudioSource>();

        FontManager fonts = Make("_FontManager").AddComponent<FontManager>();
        fonts.DefaultFont = new Font { name = "DefaultFont" };
        fonts.ChineseFont = new Font { name = "ChineseFont" };

        GameObject music = Make("MusicGame");
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "Music" };
        music.AddComponent<MusicGame>();

        // Status reads coinsTxt, bestTxt and dataTxt, so these texts must be assigned before the
        // first status line.
        game.CoinsGO = Make("Coins");
        game.CoinsGO.AddComponent<Animator>();
        game.coinsTxt = MakeText("CoinsText", game.CoinsGO);
        game.pnl_Score = Make("ScorePanel");
        game.scoreTxt = MakeText("Score", game.pnl_Score);
        game.dataTxt = MakeText("Data", game.pnl_Score);
        game.bestTxt = MakeText("Best", game.pnl_Score);
        // The name "Pause" is what Program's "pause" command looks up.
        game.btn_Pause = Make("Pause");
        game.btn_Pause.AddComponent<Animator>();
        game.backPause = Make("BackPause");
        game.Background = Make("Background");
    }

    static GameObject Character(int id, int price, bool unlocked) {
        // Character templates stay inactive; CharacterSystem hands one out as the selected
        // character.
        GameObject go = Make("Character" + id, null, false);
        HeroModel model = go.AddComponent<HeroModel>();
        model.Id = id;
        model.Price = price;
        model.IsUnlocked = unlocked;
        go.AddComponent<Animator>();
        return go;
    }

    static void MainTitleScene() {
        // Program's "play" and "settings" commands look for the name "TitleCanvas", and the
        // controller activates the canvas in its Start.
        GameObject canvas = Make("TitleCanvas");
        Make("_MainTitleScreenController").AddComponent<MainTitleScreenController>().Panel = canvas;
    }

    static void SettingsScene() {
        GameObject go = Make("_SettingsController");
        SettingsController settings = go.AddComponent<SettingsController>();
        settings.Click = go.AddComponent<AudioSource>();
        // Program's settings-button commands require an active object named "SettingsCanvas".
        GameObject canvas = settings.SettingsCanvas = Make("SettingsCanvas");
        settings.BlueSprite = new Sprite { name = "Blue" };
        settings.GraySprite = new Sprite { name = "Gray" };
        settings.GoogleOn = new Sprite { name = "GoogleOn" };
        settings.GoogleOff = new Sprite { name = "GoogleOff" };
        settings.MusicGO = MakeImage("Music", canvas);
        settings.SFXGO = MakeImage("SFX", canvas);
        settings.AdviceGO = MakeImage("Advice", canvas);
        settings.TutorialGO = MakeImage("Tutorial", canvas);
        settings.HapticGO = MakeImage("Haptic", canvas);
        settings.GooglePlayGO = Make("GooglePlay", canvas);
        MakeImage("GoogleIcon", settings.GooglePlayGO);
        settings.LanguageGO = MakeImage("Language", canvas);
        settings.Empty = Make("Empty", canvas);
        settings.txt_Idiom = MakeText("Idiom", canvas);
        settings.Bnt_Back = Make("Back", canvas);
        // Count numbers the flags 0, 1 and 2 in the order English, Spanish, Simplified Chinese.
        settings.Flags = new[] { Flag(SystemLanguage.English, 0, canvas), Flag(SystemLanguage.Spanish, 1, canvas), Flag(SystemLanguage.ChineseSimplified, 2, canvas) };
    }

    static GameObject Flag(SystemLanguage language, int count, GameObject parent) {
        GameObject go = Make(language.ToString(), parent);
        LanguageObject flag = go.AddComponent<LanguageObject>();
        flag.Flag = new Sprite { name = "Flag" + language };
        // The flag keeps the enum's integer value as well as its name.
        flag.SystemLanguageInt = (int)language;
        flag.NameLanguage = language.ToString();
        flag.Count = count;
        return go;
    }

    static void ResultsScene() {
        ResultScreenController results = Make("_ResultScreenController").AddComponent<ResultScreenController>();
        // The panel starts inactive until ShowPanel. It is also the parent of the ribbons, so each
        // ribbon appears as one of its children.
        results.Panel = Make("ResultsPanel", null, false);
        results.Total = MakeText("Total", results.Panel);
        results.Ribbons = results.Panel.transform;
        results.RibbonPrefab = Ribbon<RibbonGiftController>();
        results.RibbonVideoPrefab = Ribbon<RibbonGiftVideoController>();
        results.RibbonCharPrefab = Ribbon<RibbonGiftCharController>();
    }

    /// A ribbon prefab: Message, Message2 and Coins texts, then the Gift button wired to its controller.
    static GameObject Ribbon<T>() where T : MonoBehaviour {
        // The children must be created in this order: Initialize reads Message, Message2, Coins
        // and Gift as children 0 to 3 by index and takes the Image from child 3.
        GameObject ribbon = Make(typeof(T).Name, null, false);
        MakeText("Message", ribbon);
        MakeText("Message2", ribbon);
        MakeText("Coins", ribbon);
        GameObject gift = MakeImage("Gift", ribbon);
        // Each T must have a public field named "Gift"; otherwise GetField returns null and
        // SetValue throws.
        typeof(T).GetField("Gift").SetValue(ribbon.AddComponent<T>(), gift.AddComponent<Button>());
        return ribbon;
    }
}
