using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Hexagon;
using UnityEngine;
using UnityEngine.CrashLog;
using UnityEngine.SceneManagement;
using Vectrosity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartupTests
{
    static float Fade(DemoScene scene) => scene.main.BlackFade.GetComponent<SpriteRenderer>().color.a;

    [Fact]
    public void StartSignsInSetsUpServicesAndFadesIn()
    {
        DemoScene scene = new DemoScene();
        Engine.Run(.6f);
        Assert.True(FB.IsLoggedIn && FB.activations == 1 && FB.permissions.Single() == "public_profile");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(1000, LeanTween.capacity);
        Assert.Equal("Init", MonoSingleton<AnalyticsManager>.Instance.asked.Single());
        Assert.Equal("1.0.0", CrashReporting.version);
        Assert.Equal(ColorUtil.HexToColor("d9c7a6"), Camera.main.backgroundColor);
        Assert.Equal(0, scene.main.BlackFade.transform.position.y);
        Assert.Equal(0, Fade(scene));
        Assert.Equal(5, VectorLine.canvas.sortingOrder);
        Assert.False(VectorLine.canvas.gameObject.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal("Preloader", SceneManager.loadedScenes.Single());
    }

    [Fact]
    public void LevelEditorLeavesFacebookAlone()
    {
        new DemoScene(levelEditor: true);
        Engine.Frame();
        Assert.False(FB.IsInitialized);
    }

    [Fact]
    public void PreloadCompleteMakesTheGameReadyOnce()
    {
        DemoScene scene = new DemoScene();
        Engine.Run(.6f);
        scene.main.PreloadComplete();
        Engine.Run(.3f);
        Assert.InRange(Fade(scene), .3f, .9f);
        Assert.Contains("Preloader", SceneManager.loadedScenes);
        Engine.Run(.8f);
        scene.main.PreloadComplete();
        Engine.Run(.8f);
        Assert.Equal(new[] { "Init", "Init" }, MonoSingleton<GROWManager>.Instance.asked);
        Assert.Single(Engine.log, "Audio: Ambient (loop)");
        Assert.Empty(SceneManager.loadedScenes);
        Assert.Equal(ColorUtil.HexToColor("F0EAD7"), Camera.main.backgroundColor);
        Assert.True(scene.levelSelect.activeSelf);
        Assert.Equal(0, Fade(scene));
    }

    [Fact]
    public void ReturnFromBackgroundActivatesFacebook()
    {
        new DemoScene(levelEditor: true);
        Engine.Pause(false);
        Assert.True(FB.IsInitialized && FB.activations == 1);
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(2, FB.activations);
    }

    [Fact]
    public void EscapeQuits()
    {
        new DemoScene();
        Engine.Frame();
        Assert.False(Engine.quitRequested);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void SetGradientColoursTheMaterial()
    {
        DemoScene scene = new DemoScene();
        Color top = ColorUtil.HexToColor("112233"), bottom = ColorUtil.HexToColor("44556680");
        scene.main.SetGradient(top, bottom);
        Assert.Equal(top, scene.main.mat.GetColor("_TopColor"));
        Assert.Equal(bottom, scene.main.mat.GetColor("_BottomColor"));
    }
}

public class LineTests
{
    // The demo level, played once its first collect cycle has stopped.
    internal static DemoScene Playing()
    {
        DemoScene scene = new DemoScene();
        Engine.Frame();
        MonoSingleton<LevelManager>.Instance.StartLevel(scene.level);
        Engine.Run(2);
        return scene;
    }

    static List<string> Record()
    {
        List<string> events = new List<string>();
        EventManager eventManager = MonoSingleton<EventManager>.Instance;
        eventManager.OnLevel_Start_Playing += () => events.Add("Start_Playing");
        eventManager.OnLevel_Stop_Playing += () => events.Add("Stop_Playing");
        eventManager.OnLevel_Start_Destroying_Level += () => events.Add("Start_Destroying_Level");
        eventManager.OnLevel_Start_Removing_Lines += () => events.Add("Start_Removing");
        eventManager.OnLevel_Stop_Removing_Lines += () => events.Add("Stop_Removing");
        eventManager.OnLevel_Stop_Collecting_Points += () => events.Add("Stop_Collecting");
        eventManager.OnPoint_Begin_Collecting += point => events.Add("Collect " + point.gameObject.name);
        eventManager.OnStaticPoint_Begin_Collecting += point => events.Add("Collect " + point.gameObject.name);
        eventManager.OnPoint_End_Creating += point => events.Add("Created " + point.gameObject.name);
        return events;
    }

    [Fact]
    public void StartLevelCollectsACompleteLineWithoutScore()
    {
        DemoScene scene = new DemoScene();
        List<string> events = Record();
        Engine.Frame();
        LevelManager levelManager = MonoSingleton<LevelManager>.Instance;
        levelManager.StartLevel(scene.level);
        Assert.True(levelManager.isCreatingLevel);
        Engine.Run(2);
        Assert.False(levelManager.isCreatingLevel);
        Assert.Equal("Start_Removing Collect L0 Collect L1 Collect L2 Stop_Collecting Created L0 Created L1 Created L2 Stop_Removing Start_Playing",
            string.Join(" ", events));
        Assert.All(scene.startLine, point => Assert.True(point.pointData.isActive && point.gameObject.tag == "Untagged"));
        Assert.DoesNotContain("Audio: LineCollect", Engine.log);
    }

    [Fact]
    public void TapTurnsTheTileAndCollectsTheLineItCompletes()
    {
        DemoScene scene = Playing();
        List<string> events = Record();
        Engine.Click(scene.tile.gameObject);
        Engine.Run(.2f);
        Assert.Equal(.3f, scene.tilePoint.transform.position.x, 3);
        Assert.Equal(.52f, scene.tilePoint.transform.position.y, 2);
        Engine.Click(scene.tile.gameObject);
        Engine.Run(2);
        Assert.Equal(.3f, scene.tilePoint.transform.position.x, 3);
        Assert.False(MonoSingleton<LineManager>.Instance.isRemoving);
        Assert.Equal("Start_Removing Collect A1 Collect S1 Collect S2 Stop_Collecting Created A1 Created S1 Created S2 Stop_Removing",
            string.Join(" ", events));
        Assert.Contains("Audio: LineCollect", Engine.log);
    }

    [Fact]
    public void TurnedAwayPointLeavesItsLineAndJoinsTheLineThatHolds()
    {
        DemoScene scene = Playing();
        Line first = scene.tilePoint.line;
        Assert.Same(first, scene.beside.line);
        Engine.Click(scene.tile.gameObject);
        Engine.Run(5 / 60f);
        Assert.Null(scene.beside.line);
        Assert.Equal("A1 S1 S2", string.Join(" ", scene.tilePoint.line.points.Select(point => point.gameObject.name).OrderBy(name => name)));
    }

    [Fact]
    public void PointsConnectWhenCategoryOrTypeMasksShareABit()
    {
        new DemoScene();
        LineManager lineManager = MonoSingleton<LineManager>.Instance;
        Point Make(int category, int type)
        {
            Point made = new GameObject("P").AddComponent<Point>();
            made.pointData = new PointData { categoryConnectionMask = category, typeConnectionMask = type };
            return made;
        }
        Point point = Make(0b101, 1);
        Assert.True(lineManager.canPointsConnect(point, Make(0b100, 2)));
        Assert.True(lineManager.canPointsConnect(point, Make(0b010, 3)));
        Assert.False(lineManager.canPointsConnect(point, Make(0b010, 2)));
        Assert.False(lineManager.canPointsConnect(point, point));
        Assert.False(lineManager.canPointsConnect(point, new GameObject("P").AddComponent<Point>()));
    }

    [Fact]
    public void EndLevelKeepsTheStatusAndDestroysEveryLine()
    {
        Playing();
        List<string> events = Record();
        LevelManager levelManager = MonoSingleton<LevelManager>.Instance;
        levelManager.EndLevel(true, EndReason.EndInsideTile);
        Assert.Equal("Stop_Playing Start_Destroying_Level", string.Join(" ", events));
        Assert.True(levelManager.levelEndStatus.Completed && levelManager.levelEndStatus.EndReason == EndReason.EndInsideTile);
        Assert.All(Object.FindObjectsOfType<Point>(), point => Assert.Null(point.line));
        Assert.Equal(0, VectorLine.canvas.transform.childCount);
    }
}

public class ScoreTests
{
    static readonly Color White = ColorUtil.HexToColor("FFFFFF");

    // The level played, with each score pop-up recorded as its text and colour when it is shown.
    static DemoScene Playing(out List<string> popUps)
    {
        DemoScene scene = LineTests.Playing();
        List<string> shown = popUps = new List<string>();
        MonoSingleton<EventManager>.Instance.OnScore_Added += amount =>
        {
            TextMesh text = Object.FindObjectsOfType<TextMesh>().Last(mesh => mesh.text == amount.ToString());
            shown.Add(text.text + " " + text.color);
        };
        return scene;
    }

    [Fact]
    public void CollectedPointsScoreWhilePlayingOnly()
    {
        DemoScene scene = Playing(out List<string> popUps);
        Engine.Click(scene.tile.gameObject);
        Engine.Run(2);
        Assert.Equal(new[] { "25 " + White, "25 " + White, "100 " + scene.red.fillColor }, popUps);

        scene = Playing(out popUps);
        MonoSingleton<LevelManager>.Instance.EndLevel(false, EndReason.None);
        Engine.Click(scene.tile.gameObject);
        Engine.Run(2);
        Assert.NotSame(scene.red, scene.tilePoint.pointData);
        Assert.Empty(popUps);
    }

    [Fact]
    public void MoveOverFiveHundredShowsOneRandomMessage()
    {
        foreach (int score in new[] { 450, 451 })
        {
            DemoScene scene = Playing(out _);
            scene.red.Score = score;
            ScoreManager scoreManager = MonoSingleton<ScoreManager>.Instance;
            Engine.Click(scene.tile.gameObject);
            Engine.Run(1.2f);
            Assert.Equal(score > 450, scoreManager.randomMessageIsShowing);
            scoreManager.ShowRandomMessage();
            Engine.Run(.5f);
            Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), sprite => sprite.gameObject.name == "MessageSprite");
            Engine.Run(2);
            Assert.False(scoreManager.randomMessageIsShowing);
        }
    }

    [Fact]
    public void AddScoreShowsItsPopUpOutsideTheMove()
    {
        DemoScene scene = Playing(out List<string> popUps);
        Engine.Click(scene.tile.gameObject);
        MonoSingleton<ScoreManager>.Instance.AddScore(600, Vector3.zero, scene.red.fillColor);
        Engine.Run(2);
        Assert.Contains("600 " + scene.red.fillColor, popUps);
        Assert.False(MonoSingleton<ScoreManager>.Instance.randomMessageIsShowing);
    }

    [Fact]
    public void PlainMessageShowsTheTextThenHidesIt()
    {
        new DemoScene();
        MonoSingleton<ScoreManager>.Instance.ShowMessage("Hello");
        Engine.Run(.5f);
        TextMesh text = Object.FindObjectsOfType<TextMesh>().Single();
        Assert.Equal("Hello", text.text);
        Engine.Run(1.5f);
        Assert.False(text.gameObject.activeSelf);
        Assert.Equal(1, text.transform.localScale.x);
    }

    [Fact]
    public void LevelCompleteMessageShowsTheChapterEmblem()
    {
        DemoScene scene = Playing(out _);
        MonoSingleton<LevelManager>.Instance.EndLevel(true, EndReason.EndInsideTile);
        MonoSingleton<ScoreManager>.Instance.ShowMessage("Done");
        Engine.Run(1.5f);
        SpriteRenderer[] sprites = Object.FindObjectsOfType<SpriteRenderer>();
        SpriteRenderer layer1 = sprites.Single(sprite => sprite.gameObject.name == "Layer1");
        Assert.Same(scene.level.chapter.EmblemLayer1, layer1.sprite);
        Assert.Same(scene.level.chapter.EmblemLayer2, sprites.Single(sprite => sprite.gameObject.name == "Layer2").sprite);
        Transform guide = layer1.transform.parent.Find("Guide");
        Assert.Equal(1, guide.childCount);
        Assert.Equal("ShowLoader", MonoSingleton<GROWManager>.Instance.asked.Single());
        Assert.Equal("Audio: CollectorTile Audio: ShowHideScreen Audio: LevelGehaald Audio: ShowHideScreen", string.Join(" ", Engine.log.Where(line => line.StartsWith("Audio"))));
        Engine.Run(2);
        Assert.False(guide.gameObject.activeInHierarchy);
        Assert.Equal(0, guide.childCount);
        Assert.Equal(1, MonoSingleton<ObjectPoolManager>.Instance.GetPooledGameObject("Prefabs/Effects/SpiritsParticle").transform.localScale.x);
    }
}

public class PoolTests
{
    [Fact]
    public void PoolsHandBackFreeInstancesFirstWhilePlaying()
    {
        DemoScene scene = new DemoScene();
        ObjectPoolManager pool = MonoSingleton<ObjectPoolManager>.Instance;
        const string path = "Prefabs/Effects/ScoreText";
        GameObject first = pool.GetPooledGameObject(path);
        GameObject freed = pool.GetPooledGameObject(path);
        Assert.NotSame(first, freed);
        freed.SetActive(false);
        Assert.Same(freed, pool.GetPooledGameObject(path));
        Assert.True(pool.IsGameObjectPooled(path, first));
        Assert.False(pool.IsGameObjectPooled("Prefabs/Effects/MessageText", first));
        Assert.False(new ObjectPoolManager().IsGameObjectPooled(path, first));

        BaseScriptableObject copy = pool.GetPooledScriptableObject(scene.red);
        Assert.NotSame(scene.red, copy);
        Assert.Same(copy, pool.GetPooledScriptableObject(scene.red));
        copy.isActive = true;
        BaseScriptableObject second = pool.GetPooledScriptableObject(scene.red);
        Assert.NotSame(copy, second);
        Assert.Null(pool.GetPooledScriptableObject(null));
        Assert.Contains("Error: Trying to get object from type null", Engine.log);
        Application.isPlaying = false;
        Assert.NotSame(second, pool.GetPooledScriptableObject(scene.red));
        Assert.False(pool.IsGameObjectPooled(path, pool.GetPooledGameObject(path)));
    }
}
