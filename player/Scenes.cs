using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes in build order, built in code as the scene files would hold them, with every
/// inspector value set: 0 splash, 1 menu, 2..6 one game scene per mode (1 Classic, 2 Time Attack,
/// 3 Arcade, 4 Cut Correct, 5 Follow Line).
/// </summary>
public static class Scenes
{
    static readonly string[] Candies = Enumerable.Range(1, 6).Select(i => "slice_object_" + i).ToArray();

    public static void Register()
    {
        Engine.RegisterScene(0, Splash);
        Engine.RegisterScene(1, Menu);
        for (int mode = 1; mode <= 5; mode++)
        {
            int gameMode = mode;
            Engine.RegisterScene(1 + mode, () => Game(gameMode));
        }
    }

    static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        var node = new GameObject(name, components);
        if (parent) node.transform.parent = parent.transform;
        return node;
    }

    static GameObject Hidden(GameObject node)
    {
        node.SetActive(false);
        return node;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Node(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        var button = Node(name, parent, typeof(Image), typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Sprite Art(string name) => new Sprite { name = name };

    static void Splash()
    {
        var canvas = Node("Canvas", null);
        var overlay = Node("Overlay", canvas, typeof(Image)).GetComponent<Image>();
        var loading = Hidden(Node("Loading", canvas, typeof(Image)));
        loading.GetComponent<Image>().sprite = Art("loading");
        var splash = Node("Splash", null).AddComponent<SimpleHideSplash>();
        splash.overlay = overlay;
        splash.loading = loading;
        splash.startButton = Hidden(Button("Start", canvas, splash.OnStartButtonClicked));
        var ads = Node("AdvertisementsManager", null).AddComponent<AdvertisementsManager>();
        ads.AdMobInterstitialID_1 = "ca-app-pub-3940256099942544/1033173712";
        var notification = Node("LocalNotification", null).AddComponent<LocalNotification>();
        notification.gameName = Application.productName;
        notification.descriptionText = "Your fruit is waiting. Come back and slice!";
    }

    // The sound manager with its music source, its effects source and its two switch buttons.
    static void Audio(GameObject buttons)
    {
        var audio = Node("Audio", null, typeof(AudioSource));
        var sound = audio.AddComponent<SoundManagerScript>();
        sound.sourceSounds = Node("Effects", audio, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.soundButton = Button("Sound", buttons, sound.OnSoundButtonClicked);
        sound.musicButton = Button("Music", buttons, sound.OnMusicButtonClicked);
        sound.soundOn = Art("sound_on");
        sound.soundOff = Art("sound_off");
        sound.musicOn = Art("music_on");
        sound.musicOff = Art("music_off");
        Node("Screenshots", null).AddComponent<Screenshots>();
    }

    static void Menu()
    {
        var canvas = Node("Canvas", null);
        var menu = Node("MainMenu", null).AddComponent<UI_MainMenuScript>();
        var rate = Node("RateMe", null).AddComponent<RateMe>();
        rate.privacyPolicy = "https://example.com/slicer/privacy-policy";
        rate.Store = RateMe.SelectStore.Google_Play;
        menu.click = Clip("click");

        menu.homePanel = Node("HomePanel", canvas);
        Button("Play", menu.homePanel, menu.OnChooseModeClicked);
        Button("Menu", menu.homePanel, menu.OnMenuButtonClicked);
        Button("Exit", menu.homePanel, menu.OnExitButtonPressed);
        Button("Rate", menu.homePanel, rate.OnButton_Rate);
        Button("MoreApps", menu.homePanel, rate.OnButton_MoreApps);
        Button("Share", menu.homePanel, rate.OnButton_Share);
        Button("PrivacyPolicy", menu.homePanel, rate.PrivacyPolicy);
        Audio(menu.homePanel);

        menu.menuPanel = Hidden(Node("MenuPanel", canvas));
        Button("Info", menu.menuPanel, menu.OnInfoButtonPressed);
        Button("Instructions", menu.menuPanel, menu.OnInstructionsButtonClicked);
        Button("Leaderboard", menu.menuPanel, menu.OnLeaderboardButtonPressed);
        Button("Home", menu.menuPanel, menu.OnHomeButtonPressed);

        menu.levelSelectionPanel = Hidden(Node("LevelSelectionPanel", canvas));
        string[] modes = { "Classic", "TimeAttack", "Arcade", "CutCorrect", "FollowLine" };
        for (int i = 0; i < modes.Length; i++)
        {
            int gameMode = i + 1;
            Button(modes[i], menu.levelSelectionPanel, () => menu.OnGameModeButtonPressed(gameMode));
        }
        menu.classicModeRecordText = Label("ClassicRecord", menu.levelSelectionPanel);
        menu.timeModeRecordText = Label("TimeAttackRecord", menu.levelSelectionPanel);
        menu.arcadeModeRecordText = Label("ArcadeRecord", menu.levelSelectionPanel);
        menu.oneCutModeRecordText = Label("CutCorrectRecord", menu.levelSelectionPanel);
        menu.pipelineModeRecordText = Label("FollowLineRecord", menu.levelSelectionPanel);
        Button("Home", menu.levelSelectionPanel, menu.OnHomeButtonPressed);

        menu.infoPanel = Hidden(Node("InfoPanel", canvas));
        Label("InfoText", menu.infoPanel, "Slice what is thrown up; mind the bombs.");
        Button("Back", menu.infoPanel, menu.OnBackButtonClicked);
        menu.instructionsPanel = Hidden(Node("InstructionsPanel", canvas));
        Label("InstructionsText", menu.instructionsPanel, "Swipe across an object to slice it.");
        Button("Back", menu.instructionsPanel, menu.OnBackButtonClicked);

        menu.leaderboardPanel = Hidden(Node("LeaderboardPanel", canvas));
        menu.leaderboardTextClassic = Label("ClassicScores", menu.leaderboardPanel);
        menu.leaderboardTextTime = Label("TimeAttackScores", menu.leaderboardPanel);
        menu.leaderboardTextArcade = Label("ArcadeScores", menu.leaderboardPanel);
        menu.leaderboardTextOneCut = Label("CutCorrectScores", menu.leaderboardPanel);
        menu.leaderboardTextPipeline = Label("FollowLineScores", menu.leaderboardPanel);
        foreach (var list in new[] { menu.leaderboardTextTime, menu.leaderboardTextArcade, menu.leaderboardTextOneCut, menu.leaderboardTextPipeline })
            list.gameObject.SetActive(false);
        for (int tab = 1; tab <= 5; tab++)
        {
            int buttonPressed = tab;
            Button("Tab" + tab, menu.leaderboardPanel, () => menu.ShowHighScores(buttonPressed));
        }
        Button("Back", menu.leaderboardPanel, menu.OnBackButtonClicked);

        menu.exitPanel = Hidden(Node("ExitPanel", canvas));
        Label("ExitQuestion", menu.exitPanel, "Quit the game?");
        Button("Yes", menu.exitPanel, menu.OnYesButtonPressedExit);
        Button("No", menu.exitPanel, menu.OnNoButtonPressedExit);
    }

    // A sliceable object as the pools copy it: body, box of the given width, upward force, mesh,
    // and two pieces.
    static GameObject Prefab(string name, float width)
    {
        var prefab = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(ConstantForce), typeof(MeshRenderer), typeof(SlicedObject));
        prefab.GetComponent<BoxCollider>().size = new Vector3(width, 1, 1);
        prefab.GetComponent<ConstantForce>().force = new Vector3(0, 15, 0);
        var sliced = prefab.GetComponent<SlicedObject>();
        sliced.sliceSound = Clip(name == "bomb" ? "explosion" : "slice");
        for (int i = 1; i <= 2; i++) Node(name + "_piece" + i, prefab, typeof(Rigidbody));
        return Hidden(prefab);
    }

    static T[] Costs<T>(Func<string, int, T> make, int bomb, params string[] names) =>
        names.Select(n => make(n, n == "bomb" ? bomb : n == "object_freeze" ? 0 : int.Parse(n.Substring(13)))).ToArray();

    static void Game(int mode)
    {
        bool throwsAll = mode <= 3;
        var names = throwsAll ? Candies.Concat(new[] { "bomb", "object_freeze" }).ToArray() : Candies;
        var sprites = Candies.Select(Art).ToArray();
        // Cut Correct throws a row 0.2 apart, so its boxes are narrower than that step.
        float width = mode == 4 ? 0.18f : 1;
        var click = Clip("click");
        AudioClip combo = Clip("combo"), start = Clip("start"), swosh = Clip("swosh"), gameOver = Clip("gameover");

        // The generator comes first, so it starts before the game logic disables it.
        var generatorObject = Node("Generator", null);
        generatorObject.transform.position = new Vector3(0, -6, 0);
        var pool = generatorObject.AddComponent<PoolManager>();
        pool.PreloadObjects = names.Select(n => new PoolManager.PoolingObjects { customName = "", objectPrefab = Prefab(n, width), addAutoPoolScript = true, quantity = 3 }).ToArray();
        var torque = new Vector3(0, 0, 1);
        Generator generator = null;
        GeneratorOneCut oneCutGenerator = null;
        GeneratorPipeline pipelineGenerator = null;
        if (throwsAll)
        {
            generator = generatorObject.AddComponent<Generator>();
            generator.initialTorque = torque;
            generator.generationXRange = new Vector2(-2, 2);
            generator.generationTimeRange = new Vector2(0.8f, 1.6f);
            generator.generationTorqueRange = new Vector2(1, 3);
        }
        else if (mode == 4)
        {
            oneCutGenerator = generatorObject.AddComponent<GeneratorOneCut>();
            oneCutGenerator.initialTorque = torque;
            oneCutGenerator.generationTorqueRange = new Vector2(1, 3);
            oneCutGenerator.candyName = new string[6];
        }
        else
        {
            pipelineGenerator = generatorObject.AddComponent<GeneratorPipeline>();
            pipelineGenerator.initialTorque = torque;
            pipelineGenerator.generationTimeRange = new Vector2(1, 2);
            pipelineGenerator.generationTorqueRange = new Vector2(1, 3);
        }

        var camera = Node("Main Camera", null, typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        var knife = camera.AddComponent<Knife>();
        knife.KnifeFX = Node("KnifeFX", null).transform;

        var destroyer = Node("_Destroyer", null, typeof(BoxCollider), typeof(DestroyingTrigger));
        destroyer.transform.position = new Vector3(0, -8, 0);
        destroyer.GetComponent<BoxCollider>().size = new Vector3(40, 1, 10);
        destroyer.GetComponent<BoxCollider>().isTrigger = true;

        var canvas = Node("Canvas", null);
        var ui = Node("InGameUI", null).AddComponent<UI_InGameScript>();
        ui.click = click;
        ui.arrayOfSprites = sprites;
        ui.currentScoreText = Label("Score", canvas, "0");
        ui.record = Label("Record", canvas, "0");
        ui.timerText = Hidden(Label("Timer", canvas).gameObject).GetComponent<Text>();
        ui.lifesUI = Hidden(Node("Lifes", canvas));
        ui.skulls = Enumerable.Range(1, 3).Select(i => Hidden(Node("Skull" + i, ui.lifesUI, typeof(Image)))).ToArray();
        foreach (var skull in ui.skulls) skull.GetComponent<Image>().sprite = Art("skull");
        ui.candyIcon = Enumerable.Range(1, 5).Select(i =>
        {
            var icon = Hidden(Node("Combo" + i, canvas));
            Node("ComboImage" + i, icon, typeof(Image));
            return icon;
        }).ToArray();
        Text comboText = Hidden(Label("Combo", canvas).gameObject).GetComponent<Text>();
        Text gameOverText = Hidden(Label("GameOver", canvas).gameObject).GetComponent<Text>();
        Text additionalText = Label("Message", canvas);
        GameObject frozenOverlay = mode <= 2 ? Hidden(Node("FrozenOverlay", canvas, typeof(Image))) : null;
        ui.pauseButton = Button("Pause", canvas, ui.OnPauseButtonClicked);

        ui.pausePanel = Hidden(Node("PausePanel", canvas));
        Button("Resume", ui.pausePanel, ui.OnResumeButtonClicked);
        Button("Restart", ui.pausePanel, ui.OnRestartButtonClicked);
        Button("Leaderboard", ui.pausePanel, ui.OnLeaderboardButtonClicked);
        Button("Home", ui.pausePanel, ui.OnHomeButtonClicked);
        Button("Quit", ui.pausePanel, ui.OnQuitButtonClicked);
        Audio(ui.pausePanel);

        ui.gameOverPanel = Hidden(Node("GameOverPanel", canvas));
        Button("Restart", ui.gameOverPanel, ui.OnRestartButtonClicked);
        Button("Leaderboard", ui.gameOverPanel, ui.OnLeaderboardButtonClicked);
        Button("Home", ui.gameOverPanel, ui.OnHomeButtonClicked);
        ui.input = Hidden(Node("NameInput", ui.gameOverPanel, typeof(InputField))).GetComponent<InputField>();

        ui.leaderboardPanel = Hidden(Node("LeaderboardPanel", canvas));
        ui.leaderboardText = Label("LeaderboardText", ui.leaderboardPanel);
        Button("Back", ui.leaderboardPanel, ui.OnBackButtonClickedLeaderboard);

        ui.quitPanel = Hidden(Node("QuitPanel", canvas));
        Label("QuitQuestion", ui.quitPanel, "Leave the game?");
        Button("Yes", ui.quitPanel, ui.OnHomeButtonClicked);
        Button("No", ui.quitPanel, ui.OnQuitButtonNoClicked);

        // The five game logic scripts share these inspector fields by name.
        dynamic logic = mode switch
        {
            1 => camera.AddComponent<GameLogicClassic>(),
            2 => camera.AddComponent<GameLogicTimed>(),
            3 => camera.AddComponent<GameLogicArcade>(),
            4 => camera.AddComponent<GameLogicOneCut>(),
            _ => camera.AddComponent<GameLogicPipeline>(),
        };
        logic.comboSound = combo; logic.startSound = start; logic.swoshSound = swosh; logic.gameOverSound = gameOver;
        logic.comboText = comboText; logic.gameOverText = gameOverText; logic.additionalText = additionalText;
        logic.uiscript = ui;
        if (throwsAll)
        {
            logic.generator = generator;
            logic.countdownDelay = 3;
            logic.comboMinSlicesNum = 3; logic.comboThresholdTime = 0.3f; logic.comboCost = 5;
        }
        if (mode >= 2 && mode <= 3) logic.timerValue = 60f;
        if (mode <= 2)
        {
            logic.frozenOverlay = frozenOverlay;
            logic.frozenedTime = 3f;
        }
        switch (logic)
        {
            case GameLogicClassic classic:
                classic.gameTypes = GameLogicClassic.GameTypes.Classic;
                classic.objectTypes = Costs((n, c) => new GameLogicClassic.objectCost { name = n, cost = c }, -1, names);
                classic.lifesInClassic = 3;
                break;
            case GameLogicTimed timed:
                timed.gameTypes = GameLogicTimed.GameTypes.TimeAttack;
                timed.objectTypes = Costs((n, c) => new GameLogicTimed.objectCost { name = n, cost = c }, -5, names);
                break;
            case GameLogicArcade arcade:
                arcade.gameTypes = GameLogicArcade.GameTypes.Arcade;
                arcade.objectTypes = Costs((n, c) => new GameLogicArcade.objectCost { name = n, cost = c }, -10, names);
                arcade.burstTime = 5;
                break;
            case GameLogicOneCut oneCut:
                oneCut.gameType = GameLogicOneCut.GameTypes.OneCut;
                oneCut.timer = 60; oneCut.countDownDelay = 3;
                oneCut.generator = oneCutGenerator;
                break;
            case GameLogicPipeline pipeline:
                // The icon strip: child 0 the wall, child 1 the template icon with its image.
                var strip = Node("IconStrip", canvas, typeof(RectTransform));
                strip.transform.position = new Vector3(0, 900, 0);
                var wall = Node("Wall", strip, typeof(RectTransform)).GetComponent<RectTransform>();
                wall.anchoredPosition = new Vector2(10, 0);
                wall.sizeDelta = new Vector2(20, 50);
                var template = Node("Icon", strip, typeof(RectTransform), typeof(IconMovement));
                template.GetComponent<RectTransform>().anchoredPosition = new Vector2(400, 0);
                template.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
                template.GetComponent<IconMovement>().enabled = false;
                Node("IconImage", template, typeof(Image));
                pipeline.generateIcons = strip.AddComponent<GenerateIcons>();
                pipeline.generateIcons.icons = sprites;
                pipeline.generatorPipeline = pipelineGenerator;
                pipeline.gameType = GameLogicPipeline.GameTypes.Pipeline;
                pipeline.objectsTypes = Costs((n, c) => new GameLogicPipeline.objectCost { name = n, cost = c }, 0, names);
                pipeline.countDownDelay = 3; pipeline.gameOverDelay = 3;
                pipeline.comboMinSlicesNum = 3; pipeline.comboTresholdTime = 1; pipeline.comboCost = 5;
                break;
        }
        Button("AddScore", ui.input.gameObject, () => logic.AddScore());
    }
}
