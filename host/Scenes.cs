// The host's part of the engine: scenes 0 (boot), 1 (menu) and 2 (level), built in code with the
// objects and wiring that the scene files would hold, button listeners included.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

static class Scenes {
    /// <summary>
    /// Register sets this before any scene is built, and each camera built later takes it.
    /// </summary>
    static float aspect;

    public static void Register(float cameraAspect) {
        aspect = cameraAspect;
        // Assets are built before the builders are registered; the builders run only when a scene
        // loads, and they read the Assets fields then.
        Assets.Register();
        Engine.RegisterScene(0, BuildBoot);
        Engine.RegisterScene(1, BuildMenu);
        Engine.RegisterScene(2, BuildLevel);
    }

    /// <summary>
    /// The RectTransform is added at creation. A null parent leaves the object at the root, and
    /// false keeps its local layout.
    /// </summary>
    public static GameObject UI(string name, Transform parent = null) {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// One call both makes the button and wires its listener.
    /// </summary>
    public static Button Button(GameObject go, UnityAction onClick) {
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The label is a new child object with the given name, not a component on the parent itself.
    /// </summary>
    public static TextMeshProUGUI Text(GameObject parent, string name, string text) {
        var label = UI(name, parent.transform).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static void BuildBoot() {
        // Only the digits are cached, at size 36 and one iteration per frame; Boot waits for
        // StartCache and then loads the menu.
        var cacher = new GameObject("Font Cacher").AddComponent<FontCacher>();
        cacher.fontsToCache = new[] {
            new FontCacher.FontCacheData { font = Assets.font, glyphs = "0123456789", size = 36, style = FontStyle.Normal }
        };
        cacher.framesPerIteration = 1;
        new GameObject("Boot").AddComponent<Boot>().fontCacher = cacher;
    }

    // Camera, palette and sound: the parts both playing scenes share.
    static void BuildCommon(TileSoundMode mode) {
        // The menu passes Click mode and the level passes Note mode; otherwise both scenes get the
        // same camera, palette and sound objects.
        new GameObject("Main Camera").AddComponent<Camera>().aspect = aspect;

        var palette = new GameObject("Palette").AddComponent<Palette>();
        palette.tileMats = Assets.tileMats;
        palette.goalMats = Assets.goalMats;
        palette.glowMats = Assets.glowMats;
        palette.poolColors = Assets.colors;
        // Both curves run from 0 to 1 over the unit interval, easing at each end.
        palette.tileGrowCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        palette.uiTransitionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        palette.linePrefab = Assets.linePrefab;
        palette.completeLevelButtonColor = new Color(0.2f, 0.8f, 0.3f);
        palette.parLevelButtonColor = new Color(0.95f, 0.75f, 0.1f);

        var sound = new GameObject("Sound Manager").AddComponent<SoundManager>();
        sound.mode = mode;
        sound.poolClickSounds = Assets.poolClicks;
        sound.undoSounds = Assets.undos;
        sound.otherTileSounds = Assets.tileSounds;
        sound.tileClickNotes = Assets.clickNotes;
        sound.jiggleNotes = Assets.jiggleNotes;
        new GameObject("Tile Audio Manager").AddComponent<TileAudioManager>();
    }

    static void BuildMenu() {
        BuildCommon(TileSoundMode.Click);
        var canvas = UI("Canvas").transform;

        // The menu object is built before its buttons because they bind its methods as listeners.
        var menu = new GameObject("Main Menu").AddComponent<MainMenu>();
        menu.stageSounds = Assets.stageSounds;
        menu.levelSounds = Assets.levelSounds;
        var mainPanel = UI("Main Panel", canvas);
        menu.mainMenuPanel = mainPanel.AddComponent<CanvasGroup>();
        Text(mainPanel, "Title", "colours");
        Button(UI("Play", mainPanel.transform), menu.GoToLevelMenu);
        Button(UI("Quit", mainPanel.transform), menu.Quit);
        var returnButton = UI("Return", canvas);
        menu.returnButton = returnButton.AddComponent<CanvasGroup>();
        Button(returnButton, menu.GoToMainMenu);

        var soundButton = UI("Sound", canvas);
        var toggle = soundButton.AddComponent<SoundToggle>();
        toggle.soundUI = Text(soundButton, "label", "sound");
        Button(soundButton, toggle.ToggleSound);

        var stages = UI("Stages", canvas);
        var master = stages.AddComponent<StageButtonMaster>();
        master.panel = stages.AddComponent<CanvasGroup>();
        // One stage button is built per stage the database reports, and each holds its stage and a
        // reference back to the menu.
        for (int i = 0; i < LevelDatabase.NumberOfStages(); i++) {
            var stageObject = UI("Stage " + (i + 1), stages.transform);
            var stageButton = stageObject.AddComponent<StageButton>();
            stageButton.stage = LevelDatabase.GetStage(i);
            stageButton.image = stageObject.AddComponent<Image>();
            stageButton.selectedColor = new Color(0.9f, 0.9f, 0.6f);
            stageButton.mainMenu = menu;
            stageButton.button = Button(stageObject, stageButton.Select);
        }

        var list = UI("Level List", canvas);
        ((RectTransform)list.transform).sizeDelta = new Vector2(300, 600);
        var levelList = list.AddComponent<LevelList>();
        levelList.rect = (RectTransform)list.transform;
        levelList.buttonPool = UI("Level Button Pool", canvas).AddComponent<LevelButtonPool>();
        // The pool copies the LevelButton found on the prefab under the holder.
        levelList.buttonPool.objectPrefab = Assets.levelButtonPrefab.GetComponent<LevelButton>();
        levelList.transitionColor = new Color(0.8f, 0.8f, 0.8f);

        var music = new GameObject("Menu Music").AddComponent<MenuMusic>();
        music.aSource = music.gameObject.AddComponent<AudioSource>();
        music.aSource.loop = true;
        music.musicTracks = Assets.menuTracks;
        // The menu's radio is the same AudioSource the menu music plays through.
        menu.radio = music.aSource;

        // The adjuster sits above the tiles, so it hides the wide-screen ones before they wake.
        var tiles = new GameObject("Menu Tiles");
        var fader = tiles.AddComponent<FadeTiles>();
        var adjuster = tiles.AddComponent<MenuTileAdjuster>();
        adjuster.fader = fader;
        // The wide-screen tiles get their own child object, so the adjuster can toggle them as a
        // group.
        adjuster.tilesToToggle = new GameObject("Wide Screen Tiles");
        adjuster.tilesToToggle.transform.SetParent(tiles.transform, false);
        menu.tileFader = fader;
        MenuTile(tiles.transform, -1, ColorState.red);
        MenuTile(tiles.transform, 0, ColorState.yellow);
        MenuTile(tiles.transform, 1, ColorState.blue);
        // Green and purple, at x = -2 and 2, go under the wide-screen group, while red, yellow and
        // blue at -1, 0 and 1 stay under the main tiles.
        MenuTile(adjuster.tilesToToggle.transform, -2, ColorState.green);
        MenuTile(adjuster.tilesToToggle.transform, 2, ColorState.purple);
        new GameObject("Menu Tile Undo").AddComponent<MenuTileUndo>();
    }

    static void MenuTile(Transform parent, float x, ColorState color) {
        // The goal equals the colour, so every menu tile starts at its goal; all of them sit at y
        // = -3.
        Assets.Tile<Tile>(parent, x, -3, color, color).gameObject.AddComponent<MenuTileClickCatcher>();
    }

    static void BuildLevel() {
        BuildCommon(TileSoundMode.Note);
        // The level manager exists before the buttons below bind its previous, menu, reset and
        // next methods.
        var manager = new GameObject("Level Manager").AddComponent<LevelManager>();
        var canvas = UI("Canvas").transform;

        var screen = UI("Screen", canvas);
        var gui = screen.AddComponent<PuzzleGUI>();
        gui.screen = screen.AddComponent<CanvasGroup>();
        gui.levelName = Text(screen, "level name", "");
        Button(UI("Previous", screen.transform), manager.GoToPreviousLevel);
        Button(UI("Menu", screen.transform), manager.GoToMenu);

        var playing = UI("Playing Panel", screen.transform);
        gui.playingPanel = playing.AddComponent<CanvasGroup>();
        gui.moves = Text(playing, "moves", "");
        gui.par = Text(playing, "par", "");
        var undo = UI("Undo", playing.transform);
        var backTracker = undo.AddComponent<BackTracker>();
        // The undo button calls BackTracker.Undo, and BackTracker keeps the Button so it can set
        // interactable each frame.
        backTracker.button = Button(undo, backTracker.Undo);
        Button(UI("Reset", playing.transform), manager.ReloadLevel);

        // The solved panel is a sibling of the playing panel under the screen, each with its own
        // CanvasGroup for PuzzleGUI.
        var solved = UI("Solved Panel", screen.transform);
        gui.solvedPanel = solved.AddComponent<CanvasGroup>();
        Text(solved, "solved mark", "solved");
        Button(UI("Next", solved.transform), manager.GoToNextLevel);

        var background = new GameObject("Background").AddComponent<Background>();
        var ripple = new GameObject("Ripple");
        ripple.transform.SetParent(background.transform, false);
        ripple.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Ripple")) { name = "ripple", color = Color.white };
        background.ripple = ripple.AddComponent<RippleEffect>();
        // gameSounds is a fresh empty instance, while the success and par notes are the shared
        // note sets.
        background.gameSounds = ScriptableObject.CreateInstance<GameEventSounds>();
        background.successSounds = Assets.successNotes;
        background.parSounds = Assets.parNotes;
    }
}
