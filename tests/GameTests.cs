using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts and the stand-in engine keep static state: one test at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Holds everything printed from the constructor onward, so the editor test can check that no
    /// exception text was written.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Redirected before Game.Start so that output printed during startup is captured too.
        Console.SetOut(output);
        Game.Start();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Game.Run(line);
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden or missing text object fails the test
    /// with a null reference rather than giving a stale value.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void FramesUntil(Func<bool> done)
    {
        // The 5000-frame cap turns a condition that never comes true into a failed assertion
        // instead of a hung test.
        for (int i = 0; i < 5000 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    [Fact]
    public void MenuButtonsReachEachSceneAndBack()
    {
        Run("click SimButton");
        Assert.NotNull(GameObject.Find("Plane").GetComponent<UserMapEdit>());
        Run("click MenuButton", "click TheoryButton");
        Assert.NotNull(GameObject.Find("TheoryCamera"));
        Run("click HomeButton", "click PlayButton");
        Assert.NotNull(GameObject.Find("BackButton"));
        Assert.Null(GameObject.Find("Plane"));
    }

    [Fact]
    public void PlaySettingsGoBackOrIntoTheGame()
    {
        Run("click PlayButton", "click BackButton");
        Assert.NotNull(GameObject.Find("TheoryButton"));
        Run("click PlayButton", "click PlayButton");
        Assert.NotNull(GameObject.Find("CanvasStartScreen"));
        Assert.NotNull(GameObject.Find("Plane").GetComponent<FlagManager>().player);
        Run("click SettingsButton");
        Assert.NotNull(GameObject.Find("BackButton"));
    }

    [Fact]
    public void TheorySlidesMoveOnlyAfterTheStartScreen()
    {
        Run("click TheoryButton", "key Space", "wait 40");
        Assert.Equal("0 / 3", TextOf("SlideText"));
        Run("key Return", "key Space", "wait 40", "key Space", "wait 40");
        Assert.Equal("2 / 3", TextOf("SlideText"));
        Assert.NotNull(GameObject.Find("Slide2"));
        Assert.Null(GameObject.Find("Slide1"));
        Run("key Backspace", "wait 40");
        Assert.Equal("1 / 3", TextOf("SlideText"));
        Assert.Equal(15, GameObject.Find("TheoryCamera").transform.position.z);
        Run("slide SpeedSlider 2.5");
        Assert.Equal(2.5f, GameObject.Find("AnimatedImage").GetComponent<Animator>().speed);
        Run("click SimulateButton");
        Assert.NotNull(GameObject.Find("Plane"));
    }

    [Fact]
    public void EditorRunsTheAgentOnTheCheapestPathOfTheEditedMap()
    {
        // Only a destination is set before Start, so no agent should be spawned.
        Run("click SimButton", "set FlagManager.teachWait 0", "click DestButton", "mouse 2.2 0.2", "click Start", "wait 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Agent"));

        // Start moved once; water across the straight line; a wall of rocks with its middle removed.
        Run("click AgentButton", "mouse -2.7 0.2", "mouse -2.2 0.2", "click WaterButton", "mouse 0.2 0.2", "mouse 0.7 0.2",
            "click ObstacleButton", "mouse -0.3 0.7", "mouse -0.3 0.2", "mouse -0.3 -0.3", "mouse -5 0",
            "click removeRockButton", "mouse -0.3 0.2", "click Start");
        // The camera maps mouse y to world z, so "mouse -2.2 0.2" points at x -2.2, z 0.2, and the
        // marker is expected at the centre of that half-unit cell, -2.25, 0.25.
        Assert.Equal(new Vector3(-2.25f, 0.25f, 0.25f), GameObject.Find("StartMarker(Clone)").transform.position);
        // Three rocks are clicked and the middle one removed, so a count of 2 also means the click
        // at -5, 0 added no rock.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Rock(Clone)"));
        FlagManager flags = GameObject.Find("Plane").GetComponent<FlagManager>();
        FramesUntil(() => flags.unitArrivato);

        Assert.Equal(98.28f, FlagManager.unitCost, 0.01f);
        Assert.True(FlagManager.unitTempo > 0);
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "Tile(Clone)").ToArray();
        // No two path tiles may share a position.
        Assert.Equal(tiles.Length, tiles.Select(t => t.transform.position).Distinct().Count());
        Assert.Equal(10, tiles.Count(t => t.GetComponent<Renderer>().material.color.Equals(Color.blue)));
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void TwoPlayersAndAStarRaceToTheEndScreen()
    {
        Run("set FlagManager.players 2", "click PlayButton", "click PlayButton", "key Return");
        for (int i = 0; i < 5; i++) Run("key E", "wait 1");
        // After player 1's five moves, the text asks for player 2, with the line break the game
        // puts in.
        Assert.Equal("READY PLAYER \n2", TextOf("PlayerText"));
        Run("key Return");
        for (int i = 0; i < 5; i++) Run("key D", "key W");
        Assert.Equal("NOW IT'S A*'S TURN", TextOf("PlayerText"));
        Run("key Return");
        FramesUntil(() => GameObject.Find("CostsText") != null);
        Run("wait 1");

        // Each text puts a blank line after every entry, so the costs and times are split on those
        // separators.
        Assert.Equal("PLAYER 1\n\nPLAYER 2\n\nA* \n\n", TextOf("PlayersText"));
        string[] costs = TextOf("CostsText").Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
        // Costs are rounded to two decimals before comparison, so 70.71 matches 70.7.
        Assert.Equal(new[] { 70.7f, 100f, 70.7f }, costs.Select(c => (float)Math.Round(float.Parse(c), 2)));
        Assert.Equal(3, TextOf("TimesText").Split(" s\n\n", StringSplitOptions.RemoveEmptyEntries).Length);

        Run("click PlayAgainButton", "click PlayButton", "wait 1");
        // These fields are static and outlive scene changes, so playing again must reset them.
        Assert.False(FlagManager.finitoTutto);
        Assert.Empty(FlagManager.costoPlayer);
        Assert.NotNull(GameObject.Find("CanvasStartScreen"));
        Run("set FlagManager.players 1", "key Return");
        for (int i = 0; i < 5; i++) Run("key E", "wait 1");
        Run("key Return");
        FramesUntil(() => GameObject.Find("PlayAgainButton") != null);
        Run("click MenuButton");
        Assert.NotNull(GameObject.Find("TheoryButton"));
    }

    [Fact]
    public void SearchesFindTheCheapestPathOrFailWithNothing()
    {
        Run("click PlayButton", "click PlayButton");
        Grid grid = GameObject.Find("Plane").GetComponent<Grid>();
        Vector3 start = new Vector3(-2.25f, 0, 0.25f), goal = new Vector3(2.25f, 0, 0.25f);
        // A band of water (weight 3) across the straight line, with a gap two cells up.
        for (float z = -2.25f; z < 1f; z += 0.5f) grid.NodeFromWorld(new Vector3(0.25f, 0, z)).weight = 3;

        (Vector3[] path, float[] pesi, bool success, float cost) Find(Vector3 from, Vector3 to, int algorithm)
        {
            (Vector3[], float[], bool, float)? answer = null;
            // The callback fills answer only when the search completes, which FramesUntil waits
            // for.
            PathRequestManager.RequestPath(from, to, (p, w, s, c) => answer = (p, w, s, c), algorithm);
            FramesUntil(() => answer != null);
            return answer.Value;
        }

        var astar = Find(start, goal, 1);
        var dijkstra = Find(start, goal, 3);
        Assert.True(astar.success && dijkstra.success);
        Assert.Equal(106.56f, astar.cost, 0.01f);
        Assert.Equal(astar.cost, dijkstra.cost, 0.01f);
        Assert.Equal(astar.path.Length, astar.pesi.Length);
        // From a cell that the last search reached: its cost then must not count now.
        Assert.Equal(96.56f, Find(start + Vector3.right * 0.5f, goal, 1).cost, 0.01f);
        Assert.Equal(102.42f, Find(start + Vector3.forward * 0.5f, goal, 3).cost, 0.01f);

        var greedy = Find(start, goal, 2);
        Assert.True(greedy.success);
        // Only the end point is checked here; no cost is asserted for this search.
        Assert.Equal(goal, greedy.path.Last());

        // Making every neighbour of the goal unwalkable leaves it unreachable, and a failed search
        // must return empty arrays and a zero cost.
        foreach (Node wall in grid.GetNeighbours(grid.NodeFromWorld(goal))) wall.walkable = false;
        var blocked = Find(start, goal, 1);
        Assert.False(blocked.success);
        Assert.Empty(blocked.path);
        Assert.Empty(blocked.pesi);
        Assert.Equal(0, blocked.cost);
    }

    [Fact]
    public void TextureBuildersGiveEachCellItsSourcePixels()
    {
        Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
        // Colours fill rows from the bottom, so index 1 is pixel (1, 0): blue.
        Texture2D colours = TextureGenerator.TextureFromColourMap(new[] { red, blue, blue, red }, 2, 2);
        Assert.Equal(blue, colours.GetPixel(1, 0));
        Assert.Equal(FilterMode.Point, colours.filterMode);

        Texture2D[] sources = { TextureGenerator.TextureFromColourMap(new[] { red, red, red, red }, 2, 2), colours };
        // The first index runs along x: cell (0, 0) takes source 0 (all red) and cell (1, 0) takes
        // source 1. With 2-pixel cells, pixel (1, 1) lies in the red cell, and pixels (2, 0) and
        // (3, 0) are pixels (0, 0) red and (1, 0) blue of the second source.
        int[,] typeMap = { { 0 }, { 1 } };
        Texture2D fromTextures = TextureGenerator.TextureFromTypeMap(typeMap, sources, 2);
        // The overload taking TerrainTextures must build the same texture as the one taking plain
        // textures.
        Texture2D fromTerrain = TextureGenerator.TextureFromTypeMap(typeMap, sources.Select(t => new TerrainTextures { texture = t }).ToArray(), 2);
        foreach (Texture2D map in new[] { fromTextures, fromTerrain })
        {
            Assert.Equal((4, 2), (map.width, map.height));
            Assert.Equal(red, map.GetPixel(1, 1));
            Assert.Equal(red, map.GetPixel(2, 0));
            Assert.Equal(blue, map.GetPixel(3, 0));
        }
    }
}
