// The host's part of the engine: the assets that the editor would have saved with the project
// (materials, sounds, prefabs, puzzles and stages), built in code. Art and sound are blank
// placeholders: materials named by colour, silent clips named by what they are.
using System;
using UnityEngine;

static class Assets {
    static Transform holder;
    /// <summary>
    /// Each array has one material per entry of colors, indexed by the ColorState value cast to
    /// int, so index 1 yields materials named "red", "red outline" and "red glow".
    /// </summary>
    public static Material[] tileMats, goalMats, glowMats;
    /// <summary>
    /// Entry i is the colour for (ColorState)i, so the seven entries match the enum's seven
    /// distinct values, with 0 the empty state and 5 orange; Materials and the palette's pool
    /// colours rely on this order.
    /// </summary>
    public static Color[] colors = {
        new Color(0.1f, 0.1f, 0.1f), new Color(0.9f, 0.2f, 0.2f), new Color(0.95f, 0.85f, 0.2f),
        new Color(0.2f, 0.4f, 0.9f), new Color(0.2f, 0.8f, 0.3f), new Color(0.95f, 0.55f, 0.1f), new Color(0.6f, 0.3f, 0.8f)
    };
    public static GameObject linePrefab, poolPrefab, levelButtonPrefab;
    public static Font font;
    public static AudioSet poolClicks, undos, stageSounds, levelSounds;
    public static MusicalNoteSet clickNotes, jiggleNotes, successNotes, parNotes;
    public static TileSpecificSounds tileSounds;
    public static SoundSet menuTracks;

    /// <summary>
    /// Builds everything once, before any scene loads. The holder must exist first because Prefab,
    /// Tile and NewPuzzle parent under it, and MakeStages runs last because its puzzles use
    /// poolPrefab from MakePrefabs.
    /// </summary>
    public static void Register() {
        holder = new GameObject("prefabs").transform;
        // An inactive root keeps every prefab and puzzle under it inactive, so their components do
        // not wake while they wait to be copied, and DontDestroyOnLoad keeps them through later
        // scene loads.
        holder.gameObject.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(holder);

        // These are three sets of the same colours, all on the Tile shader: the tile fill, the
        // goal outline and the glow.
        tileMats = Materials("");
        goalMats = Materials(" outline");
        glowMats = Materials(" glow");
        font = new Font { name = "font", material = new Material(Shader.Find("Font")) };

        poolClicks = Set<AudioSet>("pool click", 2);
        undos = Set<AudioSet>("undo", 2);
        stageSounds = Set<AudioSet>("stage select", 2);
        levelSounds = Set<AudioSet>("level select", 2);
        clickNotes = Notes("click note");
        jiggleNotes = Notes("jiggle note");
        successNotes = Notes("success note");
        parNotes = Notes("par note");
        tileSounds = ScriptableObject.CreateInstance<TileSpecificSounds>();
        tileSounds.switchTileSound = Sound("switch hum", 2);
        tileSounds.switchTileToggleClick = Sound("switch click");
        tileSounds.gearSound = Sound("gear");
        tileSounds.gearStartSound = Sound("gear start");
        tileSounds.whoosh = Sound("whoosh");
        tileSounds.growPool = Sound("grow pool");
        tileSounds.puzzleExitSound = Sound("puzzle exit");
        menuTracks = ScriptableObject.CreateInstance<SoundSet>();
        menuTracks.sounds = new[] { Sound("menu track 1", 8), Sound("menu track 2", 8) };

        var achievements = ScriptableObject.CreateInstance<Achievements>();
        achievements.allPuzzlesMastered = Achievement("allPuzzlesMastered", "Master of All");
        achievements.allPuzzlesSolved = Achievement("allPuzzlesSolved", "Completionist");
        achievements.belowPar = Achievement("belowPar", "Par for the Course");
        achievements.halfMastered = Achievement("halfMastered", "Halfway Master");
        achievements.titleScreenTitles = Achievement("titleScreenTitles", "Title Tapper");
        achievements.impressDev = Achievement("impressDev", "Better than the Dev");
        // The asset is registered under the same name that AchievementTracker passes to
        // Resources.Load.
        Engine.RegisterAsset("Achievements", achievements);

        MakePrefabs();
        MakeStages();
    }

    static Material[] Materials(string suffix) {
        var mats = new Material[colors.Length];
        for (int i = 0; i < mats.Length; i++) {
            mats[i] = new Material(Shader.Find("Tile")) { name = (ColorState)i + suffix, color = colors[i] };
            mats[i].SetColor("_PreColor", colors[i]);
        }
        return mats;
    }

    /// <summary>
    /// The clip is mono at 44100 samples per second and is not streamed, so a 0.5 s clip holds
    /// 22050 samples and an 8 s track holds 352800.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    /// <summary>
    /// The defaults are half a second at volume 0.8, which the one-off tile sounds use.
    /// </summary>
    static Sound Sound(string name, float seconds = 0.5f) => new Sound { clip = Clip(name, seconds), volume = 0.8f };

    /// <summary>
    /// Each set gets count half-second clips named with a 1-based suffix, such as "undo 1" and
    /// "undo 2", and plays them at 0.7.
    /// </summary>
    static T Set<T>(string name, int count) where T : AudioSet, new() {
        var set = ScriptableObject.CreateInstance<T>();
        set.volume = 0.7f;
        set.audioclips = new AudioClip[count];
        for (int i = 0; i < count; i++) set.audioclips[i] = Clip(name + " " + (i + 1), 0.5f);
        return set;
    }

    // Twelve clips, C to B, in MusicalNote order.
    static MusicalNoteSet Notes(string name) {
        var set = Set<MusicalNoteSet>(name, 12);
        for (int i = 0; i < 12; i++) set.audioclips[i].name = name + " " + (MusicalNote)i;
        return set;
    }

    /// <summary>
    /// The description reuses the display name.
    /// </summary>
    static Achievement Achievement(string id, string name) => new Achievement { id = id, name = name, description = name };

    /// <summary>
    /// With no parent the object goes under the inactive holder. Passing false to SetParent keeps
    /// the local transform, so a caller's later localPosition is relative to the parent.
    /// </summary>
    public static GameObject Prefab(string name, Transform parent = null) {
        var go = new GameObject(name);
        go.transform.SetParent(parent ?? holder, false);
        return go;
    }

    /// <summary>
    /// The texture is width by height pixels, and the rect covers all of it with the pivot at the
    /// centre, so the line sprite is 100 by 10 and the circle is 100 by 100.
    /// </summary>
    static Sprite BlankSprite(float width, float height) => Sprite.Create(new Texture2D((int)width, (int)height), new Rect(0, 0, width, height), Vector2.one / 2);

    static void MakePrefabs() {
        linePrefab = Prefab("line");
        linePrefab.AddComponent<SpriteRenderer>().sprite = BlankSprite(100, 10);
        linePrefab.AddComponent<Line>();

        // The circle is kept in no field of its own; only the pool prefab holds it, as the prefab
        // for its circles.
        var circle = Prefab("circle");
        var circleRenderer = circle.AddComponent<SpriteRenderer>();
        circleRenderer.sprite = BlankSprite(100, 100);
        circleRenderer.sharedMaterial = new Material(Shader.Find("Circle")) { name = "circle" };
        poolPrefab = Prefab("pool");
        var pool = poolPrefab.AddComponent<InnerPool>();
        pool.circlePrefab = circle;
        pool.outlineColor = Color.gray;

        // Scenes.UI gives the object a RectTransform, which is why the casts to RectTransform
        // below succeed.
        levelButtonPrefab = Scenes.UI("LevelButton", holder);
        var image = levelButtonPrefab.AddComponent<UnityEngine.UI.Image>();
        var button = levelButtonPrefab.AddComponent<LevelButton>();
        button.image = image;
        button.rect = (RectTransform)levelButtonPrefab.transform;
        button.panel = levelButtonPrefab.AddComponent<CanvasGroup>();
        // The click listener is this LevelButton's own RequestLevelLoad.
        button.button = Scenes.Button(levelButtonPrefab, button.RequestLevelLoad);
        button.levelName = Scenes.Text(levelButtonPrefab, "name", "");
        // The complete and par icons are child objects with their own images, separate from the
        // button's image.
        button.completeIcon = (RectTransform)Scenes.UI("complete icon", levelButtonPrefab.transform).transform;
        button.completeIcon.gameObject.AddComponent<UnityEngine.UI.Image>();
        button.parIcon = (RectTransform)Scenes.UI("par icon", levelButtonPrefab.transform).transform;
        button.parIcon.gameObject.AddComponent<UnityEngine.UI.Image>();
        levelButtonPrefab.AddComponent<UIHoverGrow>();
    }

    // A square tile of side 1 at (x, y): collider, tile mesh and the outline ring under it.
    public static T Tile<T>(Transform parent, float x, float y, ColorState color, ColorState goal) where T : Tile {
        // The name carries the coordinates, for example "tile 0.5,0". The position is local to the
        // puzzle, so the layouts below centre on the origin.
        var go = Prefab($"tile {x},{y}", parent);
        go.transform.localPosition = new Vector3(x, y);
        // The collider square has a half-side of 0.43, so it is 0.86 wide, and tiles placed a unit
        // apart leave a 0.14 gap between colliders.
        const float a = 0.43f;
        go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(a, a), new Vector2(a, -a), new Vector2(-a, -a), new Vector2(-a, a) };
        var mesh = Prefab("tileMesh", go.transform);
        mesh.AddComponent<MeshFilter>();
        mesh.AddComponent<MeshRenderer>().sharedMaterial = tileMats[(int)color];
        // The outline is a child of the mesh, so it moves and scales with it; the fill takes the
        // tile colour and the outline takes the goal colour.
        var outline = Prefab("outline", mesh.transform);
        var maker = outline.AddComponent<OutlineMaker>();
        maker.numSides = 4;
        outline.AddComponent<MeshFilter>().mesh = maker.MakeMesh();
        outline.AddComponent<MeshRenderer>().sharedMaterial = goalMats[(int)goal];
        outline.AddComponent<TileOutline>();
        // The tile component is added last, after its children exist; its numSides of 4 matches
        // the outline's.
        var tile = go.AddComponent<T>();
        tile.numSides = 4;
        tile.tileMesh = mesh;
        tile.tileColor = color;
        tile.goalColor = goal;
        return tile;
    }

    /// <summary>
    /// Each puzzle is an object under the holder; the stage asset refers to it through its puzzles
    /// array.
    /// </summary>
    static Puzzle NewPuzzle(string name, int par) {
        var puzzle = Prefab("Puzzle " + name).AddComponent<Puzzle>();
        puzzle.puzzleName = name;
        puzzle.par = par;
        return puzzle;
    }

    const ColorState empty = ColorState.empty, red = ColorState.red, yellow = ColorState.yellow,
        blue = ColorState.blue, green = ColorState.green, purple = ColorState.purple;

    // Par is each puzzle's fewest moves.
    static void MakeStages() {
        var p11 = NewPuzzle("1-1", 1);
        Tile<Tile>(p11.transform, -0.5f, 0, red, red);
        Tile<Tile>(p11.transform, 0.5f, 0, empty, red);

        var p12 = NewPuzzle("1-2", 2);
        Tile<Tile>(p12.transform, -1, 0, red, red);
        Tile<Tile>(p12.transform, 0, 0, blue, red);
        Tile<Tile>(p12.transform, 1, 0, yellow, red);

        var p13 = NewPuzzle("1-3", 2);
        Tile<Tile>(p13.transform, -1, 0, blue, blue);
        // The HoldsTwo tile needs the pool prefab, so MakePrefabs must run before this.
        Tile<HoldsTwo>(p13.transform, 0, 0, red, red).poolPrefab = poolPrefab;
        Tile<Tile>(p13.transform, 1, 0, red, blue);

        var p21 = NewPuzzle("2-1", 2);
        Tile<GetsDestroyed>(p21.transform, 0, 0, blue, empty);
        Tile<Tile>(p21.transform, 1, 0, yellow, blue);
        Tile<Tile>(p21.transform, 1, 1, red, blue);

        var p22 = NewPuzzle("2-2", 2);
        Tile<Tile>(p22.transform, 0, 0, red, red);
        var powered = Tile<Tile>(p22.transform, 1, 0, blue, red);
        // The switch sits at (0.5, 1.5), above and between the two tiles, and powers the blue tile
        // through the reference that Tile returned.
        Tile<Switch>(p22.transform, 0.5f, 1.5f, empty, empty).poweredTiles = new[] { powered };

        var p31 = NewPuzzle("3-1", 1);
        Tile<Tile>(p31.transform, -0.5f, 0, green, green);
        Tile<Tile>(p31.transform, 0.5f, 0, purple, green);

        // Stage indexes are zero-based; Stage adds 1 for the names, so these register as
        // "Stages/Stage 1" to "Stages/Stage 3".
        Stage(0, p11, p12, p13);
        Stage(1, p21, p22);
        Stage(2, p31);
    }

    // Music: a layer of one 8 s loop for each level (up to three), a chord timeline over it, no
    // overrides. A stage has no more layers than levels, as the progress reaches past 1 once solved.
    static void Stage(int index, params Puzzle[] puzzles) {
        var music = ScriptableObject.CreateInstance<MusicSet>();
        // For example, stage 0 has three puzzles and gets three layers, and stage 2 has one puzzle
        // and gets one layer.
        int layers = Math.Min(3, puzzles.Length);
        music.layers = new Sound[layers];
        for (int i = 0; i < layers; i++) music.layers[i] = Sound($"stage {index + 1} music layer {i + 1}", 8);
        // halfLength, overrideChordTypes and chordOverrides each hold one entry per layer, left at
        // false or the enum's first value.
        music.halfLength = new bool[layers];
        music.timeline = ScriptableObject.CreateInstance<MusicTimeline>();
        // There are two chords: C major ends at 4, and F with Sunny ends at 9.
        music.timeline.timelineNodes = new[] {
            new MusicTimepoint { endTime = 4, chord = MusicalNote.C, chordType = ChordType.Maj },
            new MusicTimepoint { endTime = 9, chord = MusicalNote.F, chordType = ChordType.Sunny }
        };
        music.timeline.overrideChordTypes = new bool[layers];
        music.timeline.chordOverrides = new ChordType[layers];
        var stage = ScriptableObject.CreateInstance<StageObject>();
        stage.name = "Stage " + (index + 1);
        stage.index = index;
        stage.puzzles = puzzles;
        stage.music = music;
        Engine.RegisterAsset("Stages/" + stage.name, stage);
    }
}
