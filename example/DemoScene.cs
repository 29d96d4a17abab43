// The host's part: the scene the Unity editor would hold, built in code (engine scenes are not
// written). A small level: two tiles with child points, static points and three kinds of point.
using Hexagon;
using UnityEngine;

/// <summary>
/// Each construction resets the engine and seeds Random with 3, so every run builds the same board
/// and later draws the same replacement kinds.
/// </summary>
public class DemoScene
{
    public readonly Main main;
    public readonly GameObject levelSelect;
    public readonly LevelConfig level;
    public readonly PointData red;
    public readonly Tile tile;
    // A turn of 60° takes tilePoint from beside, its line at the start, to S1 and S2.
    public readonly Point tilePoint;
    public readonly StaticPoint beside;
    /// <summary>
    /// Three blue static points at x = 5, 6 and 7, each one unit from the next, which is exactly
    /// the grid radius.
    /// </summary>
    public readonly StaticPoint[] startLine = new StaticPoint[3];

    public DemoScene(bool levelEditor = false)
    {
        Engine.Reset();
        // Point picks its replacement kind with Random.Range, so a fixed seed makes those picks
        // repeat from run to run.
        Random.InitState(3);
        // The MainCamera tag is what lets Camera.main, which Program reads, find this camera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 8;
        GameObject blackFade = new GameObject("BlackFade");
        blackFade.transform.position = new Vector3(0, 20, -5);
        blackFade.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
        levelSelect = new GameObject("LevelSelect");
        // It starts hidden, so the "level select shown" value Program prints tells whether the
        // preloader turned it on through ScreenManager.LevelSelect.
        levelSelect.SetActive(false);
        // With levelEditor the scene also holds a HexagonLevelEditor object, which Program uses at
        // its end for a second scene.
        if (levelEditor)
        {
            new GameObject("LevelEditor").AddComponent<HexagonLevelEditor>();
        }

        // The masks 1, 2 and 4 are separate bits, one for each kind: red, blue and green.
        red = Kind("Red", 1, 100, "E0533A");
        PointData blue = Kind("Blue", 2, 50, "3A7BE0");
        GameObject guide = new GameObject("Guide");
        guide.AddComponent<SpriteRenderer>();
        guide.SetActive(false);
        level = ScriptableObject.CreateInstance<LevelConfig>();
        // The order matters: index 2 is the green kind, which A2 and B1 use below.
        level.points = new[] { red, blue, Kind("Green", 4, 75, "5BC25B") };
        level.chapter = ScriptableObject.CreateInstance<Chapter>();
        level.chapter.EmblemLayer1 = new Sprite { name = "Emblem1" };
        level.chapter.EmblemLayer2 = new Sprite { name = "Emblem2" };
        level.chapter.EmblemGuide = guide;

        tile = new GameObject("TileA").AddComponent<Tile>();
        tilePoint = AddPoint<Point>("A1", red, new Vector3(.6f, 0, 0), tile.transform);
        // A1 and A2 sit 0.6 either side of TileA at the origin, so a turn of TileA moves both on a
        // circle of radius 0.6.
        AddPoint<Point>("A2", level.points[2], new Vector3(-.6f, 0, 0), tile.transform);
        Tile tileB = new GameObject("TileB").AddComponent<Tile>();
        // TileB sits at x = -3, so B1 at -2.4 and B2 at -3.6 are 0.6 either side of it.
        tileB.transform.position = new Vector3(-3, 0, 0);
        AddPoint<Point>("B1", level.points[2], new Vector3(-2.4f, 0, 0), tileB.transform);
        AddPoint<Point>("B2", blue, new Vector3(-3.6f, 0, 0), tileB.transform);
        // A1 at (0.6, 0) is 0.9 from S0. After a 60° turn A1 is at about (0.3, 0.52), which is
        // 0.98 from S1, and S1 is 1 from S2.
        beside = AddPoint<StaticPoint>("S0", red, new Vector3(1.5f, 0, 0), null);
        AddPoint<StaticPoint>("S1", red, new Vector3(.3f, 1.5f, 0), null);
        AddPoint<StaticPoint>("S2", red, new Vector3(.3f, 2.5f, 0), null);
        for (int i = 0; i < 3; i++)
        {
            startLine[i] = AddPoint<StaticPoint>("L" + i, blue, new Vector3(5 + i, 0, 0), null);
        }

        // One object holds every manager; Main comes last, as a loaded scene has all before any Awake.
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<EventManager>();
        managers.AddComponent<ObjectPoolManager>();
        managers.AddComponent<LevelManager>();
        managers.AddComponent<LineManager>();
        managers.AddComponent<ScoreManager>().MessageSprites = new[] { new Sprite { name = "Great" }, new Sprite { name = "Superb" } };
        AudioManager audio = managers.AddComponent<AudioManager>();
        audio.Ambient = new AudioClip { name = "Ambient" };
        audio.LineCollect = new AudioClip { name = "LineCollect" };
        audio.CollectorTile = new AudioClip { name = "CollectorTile" };
        audio.ShowHideScreen = new AudioClip { name = "ShowHideScreen" };
        audio.LevelGehaald = new AudioClip { name = "LevelGehaald" };
        managers.AddComponent<ScreenManager>().LevelSelect = levelSelect;
        managers.AddComponent<FacebookManager>();
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<GROWManager>();
        main = managers.AddComponent<Main>();
        main.BlackFade = blackFade;
        main.mat = new Material();
    }

    /// <summary>
    /// Both connection masks get the same single bit. collectDelay, here 0.3 s, is how long Point's
    /// shrink and regrow tweens last.
    /// </summary>
    static PointData Kind(string name, int mask, int score, string color)
    {
        PointData data = ScriptableObject.CreateInstance<PointData>();
        data.name = name;
        data.categoryConnectionMask = data.typeConnectionMask = mask;
        data.Score = score;
        data.collectDelay = .3f;
        data.fillColor = ColorUtil.HexToColor(color);
        return data;
    }

    // Points meet within grid radius 1 plus their collider radius.
    static T AddPoint<T>(string name, PointData data, Vector3 position, Transform parent) where T : Point, new()
    {
        // Line.isValid searches only the "Points" layer, so a point on any other layer would never
        // count as reachable.
        GameObject go = new GameObject(name) { layer = LayerMask.NameToLayer("Points") };
        // The parent is set before the position, and position is in world space, so each point
        // lands at the coordinates given whatever its tile's place.
        go.transform.parent = parent;
        go.transform.position = position;
        go.AddComponent<CircleCollider2D>().radius = .15f;
        T point = go.AddComponent<T>();
        point.pointData = data;
        return point;
    }
}
