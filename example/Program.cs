// Starts the game on the engine stand-in and plays the host's part: the Preloader, a level, taps,
// messages, the background and Escape, printing what each step did.
using Facebook.Unity;
using Hexagon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vectrosity;

// The time is padded to six characters with two decimals; for example, 1.2 s prints as "  1.20s".
void Say(string text) => Debug.Log($"{Time.time,6:0.00}s  {text}");
string Fade(DemoScene scene) => scene.main.BlackFade.GetComponent<SpriteRenderer>().color.ToString();

// The scene must come first: MonoSingleton finds each manager once with FindObjectOfType and keeps
// it, so these lookups need the Managers object already built.
DemoScene scene = new DemoScene();
EventManager events = MonoSingleton<EventManager>.Instance;
LevelManager levelManager = MonoSingleton<LevelManager>.Instance;
ScoreManager scoreManager = MonoSingleton<ScoreManager>.Instance;
// The handlers are attached before the first Engine.Run, so events raised from the start onward
// are printed.
events.OnLevel_Start_Playing += () => Say("Level: Start_Playing");
events.OnLevel_Stop_Playing += () => Say("Level: Stop_Playing");
events.OnLevel_Start_Removing_Lines += () => Say("Level: Start_Removing_Lines");
events.OnLevel_Stop_Removing_Lines += () => Say("Level: Stop_Removing_Lines");
events.OnPoint_Begin_Collecting += point => Say($"Collecting {point.gameObject.name} ({point.pointData.name})");
events.OnStaticPoint_Begin_Collecting += point => Say($"Collecting {point.gameObject.name} (static)");
events.OnPoint_End_Creating += point => Say($"Created {point.gameObject.name} as {point.pointData.name}");
events.OnScore_Added += amount => Say($"Score +{amount}");

Say("== Start");
Engine.Run(1);
Say($"Facebook logged in {FB.IsLoggedIn}, activations {FB.activations}; sleep timeout {Screen.sleepTimeout}; LeanTween capacity {LeanTween.capacity}");
Say($"Camera {Camera.main.backgroundColor}; BlackFade at {scene.main.BlackFade.transform.position} {Fade(scene)}");
Say($"Line canvas order {VectorLine.canvas.sortingOrder}; scenes [{string.Join(", ", SceneManager.loadedScenes)}]");

Say("== Preloader complete");
scene.main.PreloadComplete();
Engine.Run(1.2f);
Say($"Camera {Camera.main.backgroundColor}; level select shown {scene.levelSelect.activeSelf}; BlackFade {Fade(scene)}; scenes [{string.Join(", ", SceneManager.loadedScenes)}]");

Say("== Start level");
// This only marks the level as being created and starts LineManager. Start_Playing is printed
// later, after the first Stop_Removing_Lines.
levelManager.StartLevel(scene.level);
Engine.Run(2);

Say("== Tap TileA, and again while lines are removed");
Engine.Click(scene.tile.gameObject);
Engine.Run(.5f);
// Tile ignores this tap if it is still turning or LineManager is removing lines; the A1 position
// printed below shows whether a second turn ran.
Engine.Click(scene.tile.gameObject);
Engine.Run(2);
Say($"A1 at {scene.tilePoint.transform.position}; lines drawn: {VectorLine.canvas.transform.childCount}");

Say("== Messages");
scoreManager.ShowMessage("Well done");
scoreManager.ShowRandomMessage();
Engine.Run(.5f);
Say($"Random message showing: {scoreManager.randomMessageIsShowing}");
Engine.Run(2);

Say("== End level, completed");
// EndLevel raises Stop_Playing and then Start_Destroying_Level. Only the first of these has a
// handler here.
levelManager.EndLevel(true, EndReason.EndInsideTile);
scoreManager.ShowMessage("Level complete");
Engine.Run(3.5f);

Say("== Gradient");
scene.main.SetGradient(ColorUtil.HexToColor("F0EAD7"), ColorUtil.HexToColor("D9C7A6"));
Say($"Top {scene.main.mat.GetColor("_TopColor")}, bottom {scene.main.mat.GetColor("_BottomColor")}");

Say("== Back from the background");
Engine.Pause(false);
Say($"Facebook activations {FB.activations}");

Say("== Escape");
Engine.Press(KeyCode.Escape);
Engine.Frame();
Say($"Quit requested: {Engine.quitRequested}");

Say("== Level-editing scene");
// The second scene holds a HexagonLevelEditor, so the IsInitialized value printed next shows
// whether Main set up Facebook there.
new DemoScene(levelEditor: true);
Engine.Frame();
Say($"Facebook initialised: {FB.IsInitialized}");
