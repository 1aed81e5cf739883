// The host's part: the six scenes that the engine's scene files would hold, built in code with
// only the objects, names, tags, inspector values and prefabs that the scripts look up or are given.
// Art is blank: solid-colour textures.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Engine runs a builder at the end of the frame in which its scene is loaded, after the old root
/// objects have been removed.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["SampleScene"] = () =>
        {
            // Each number is only stored in ButtonInit.switchFlag when its button is clicked, and
            // the active state reads it; 4 is used by BackButton and by the MenuButtons of several
            // scenes.
            FlagButton("TheoryButton", 1);
            FlagButton("SimButton", 2);
            FlagButton("PlayButton", 3);
        };
        Engine.scenes["TheoryScenePas"] = Theory;
        Engine.scenes["Ground"] = Ground;
        Engine.scenes["GameSetScene"] = () =>
        {
            FlagButton("BackButton", 4);
            FlagButton("PlayButton", 5);
        };
        Engine.scenes["Random"] = Random;
        Engine.scenes["EndGameScene"] = () =>
        {
            // The three texts are children of CanvasScore, so they are removed along with it.
            GameObject canvas = Make("CanvasScore");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<ScoreBuild>();
            Make("PlayersText", parent: canvas).AddComponent<Text>();
            Make("CostsText", parent: canvas).AddComponent<Text>();
            Make("TimesText", parent: canvas).AddComponent<Text>();
            Make("ResetLadder").AddComponent<ResetLadder>();
            FlagButton("MenuButton", 4);
            FlagButton("PlayAgainButton", 3);
        };
    }

    static void Theory()
    {
        TheoryCamera theory = Make("TheoryCamera").AddComponent<TheoryCamera>();
        theory.slideText = Make("SlideText").AddComponent<Text>();
        theory.slideHolder = Make("SlideHolder");
        // The slides are children of SlideHolder; the slides and the gems stand at z 15, 30 and
        // 45, from 15 * i for i = 1 to 3.
        theory.slideArray = new[] { 1, 2, 3 }.Select(i => Make("Slide" + i, new Vector3(0, 0, 15 * i), parent: theory.slideHolder)).ToArray();
        theory.gemsArray = new[] { 1, 2, 3 }.Select(i => Make("Gem" + i, new Vector3(0, 0, 15 * i))).ToArray();
        theory.simulateBut = Make("SimulateButton").AddComponent<Button>();
        theory.playBut = Make("PlayButton").AddComponent<Button>();
        theory.homeBut = Make("HomeButton").AddComponent<Button>();
        theory.cameraExt = Make("ExternalCamera").AddComponent<Camera>();
        theory.cameraInt = Make("InternalCamera").AddComponent<Camera>();
        theory.canvasCockpit = Make("CanvasCockpit").AddComponent<Canvas>();
        theory.canvasFirstScreen = Make("CanvasFirstScreen").AddComponent<Canvas>();
        SliderAnimation slider = Make("SliderAnimation").AddComponent<SliderAnimation>();
        slider.image = Make("AnimatedImage");
        slider.image.AddComponent<Animator>();
        // With this listener in place, "slide SpeedSlider 2" reaches SliderAnimation.AdjustSpeed
        // with 2.
        Make("SpeedSlider").AddComponent<Slider>().onValueChanged.AddListener(slider.AdjustSpeed);
    }

    static void Ground()
    {
        // Unlike the Plane in Random, this one has teaching mode on and also carries the tile,
        // display and map editor scripts.
        GameObject plane = Plane(true);
        plane.AddComponent<InstantiatorForTiles>().tile = Prefab("Tile", new Vector3(0.4f, 0.01f, 0.4f));
        plane.AddComponent<MapDisplay>();
        UserMapEdit editor = plane.AddComponent<UserMapEdit>();
        editor.cam = Make("MainCamera", new Vector3(0, 10, 0)).AddComponent<Camera>();
        // A resolution of 4 matches the 4 x 4 textures that Solid makes.
        editor.textureResolution = 4;
        editor.importedTextures = new[] { Color.gray, Color.blue, Color.yellow }.Select(Solid).ToArray();
        editor.brushesCanvas = Make("BrushesCanvas");
        editor.brushesCanvas.AddComponent<Canvas>();
        foreach (string name in new[] { "RocksButton", "WaterButton", "SandButton", "ObstacleButton", "AgentButton", "DestButton", "Start", "removeRockButton" })
        {
            Make(name, parent: editor.brushesCanvas).AddComponent<Button>();
        }
        editor.rock = Prefab("Rock", Vector3.zero);
        editor.rock.AddComponent<Collider>();
        editor.agent = Prefab("Agent", Vector3.zero, "Agent");
        editor.agent.AddComponent<Unit>();
        editor.init = Prefab("StartMarker", Vector3.zero);
        editor.dest = Prefab("Goal", Vector3.zero, "Target");
        FlagButton("MenuButton", 4);
    }

    static void Random()
    {
        // Teaching mode is off here; FlagManager.Update instantiates the player and agent set
        // below when Return is pressed on the start screen.
        FlagManager flags = Plane(false).GetComponent<FlagManager>();
        // Small boxes: a piece meets the target only on its centre, after its last step is counted.
        Vector3 piece = new Vector3(0.02f, 0.02f, 0.02f);
        // Both start at (-1.25, 0.25, -1.25) and the target stands at (1.25, 0.25, 1.25); with
        // every box 0.02 wide, Engine's overlap test needs each axis within (0.02 + 0.02) / 2 =
        // 0.02 of the target.
        flags.player = Prefab("Piece", piece, "Player", new Vector3(-1.25f, 0.25f, -1.25f));
        flags.player.AddComponent<PlayerMovements>();
        flags.player.AddComponent<Collider>();
        flags.agent = Prefab("Agent", piece, "Agent", new Vector3(-1.25f, 0.25f, -1.25f));
        flags.agent.AddComponent<Unit>();
        GameObject target = Make("Target", new Vector3(1.25f, 0.25f, 1.25f));
        target.tag = "Target";
        target.transform.localScale = piece;
        target.AddComponent<Collider>();
        // FlagManager.Update finds this object by name and disables its Canvas when Return starts
        // a turn.
        GameObject startScreen = Make("CanvasStartScreen");
        startScreen.AddComponent<Canvas>();
        Make("PlayerText", parent: startScreen).AddComponent<Text>().text = "READY PLAYER \n1";
        FlagButton("MenuButton", 4);
        FlagButton("SettingsButton", 3);
    }

    /// <summary>The 10 x 10 ground with the parts that search it.</summary>
    static GameObject Plane(bool teachingMode)
    {
        // Grid's Awake reads this object's Renderer bounds and its FlagManager, so both must sit
        // on the same object as the Grid.
        GameObject plane = Make("Plane");
        plane.transform.localScale = new Vector3(10, 0, 10);
        plane.AddComponent<Renderer>();
        plane.AddComponent<FlagManager>().teachingMode = teachingMode;
        plane.AddComponent<Grid>();
        plane.AddComponent<PathRequestManager>();
        plane.AddComponent<PathFindingPaio>();
        return plane;
    }

    /// <summary>
    /// The position is in world space; an object with no parent is a root, which the next scene
    /// load removes, and its children are removed with it.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    static GameObject Prefab(string name, Vector3 scale, string tag = "Untagged", Vector3 position = default)
    {
        // The prefab is taken out of the scene at once, so it gets no Awake, Start or Update
        // itself.
        GameObject prefab = Engine.Prefab(Make(name, position));
        prefab.tag = tag;
        prefab.transform.localScale = scale;
        // Every prefab gets a Renderer, which InstantiatorForTiles uses to colour the tiles it
        // makes from its prefab.
        prefab.AddComponent<Renderer>();
        return prefab;
    }

    static void FlagButton(string name, int flag)
    {
        GameObject button = Make(name);
        button.AddComponent<Button>();
        // ButtonInit adds its listener in Start, and Engine.Frame runs Start before that frame's
        // click events.
        button.AddComponent<ButtonInit>().flag = flag;
    }

    /// <summary>
    /// 16 pixels of one colour fill a 4 x 4 texture.
    /// </summary>
    static Texture2D Solid(Color color) =>
        TextureGenerator.TextureFromColourMap(Enumerable.Repeat(color, 16).ToArray(), 4, 4);
}
