/*
 * Starts the game up: Awake starts or resumes Facebook SDK login unless a HexagonLevelEditor is in
 * the scene, and Start sets up the screen, LeanTween, analytics, crash reporting, the Vectrosity
 * canvas and a fade-in, then loads the Preloader scene additively. PreloadComplete hands off from
 * that scene by initialising GROWManager and calling GameReady. GameReady fades to black, unloads
 * the Preloader, opens level select and fades back in, only once. The SDK is also activated again
 * when the app returns to the foreground, and Escape quits.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.CrashLog;
using UnityEngine.SceneManagement;

namespace Hexagon
{
    public class Main : BaseManager<Main>
    {
        public GameObject BlackFade;

        public int gradientLayer = 7;

        public Color topColor;
        public Color bottomColor;

        public Camera cam;
        public Material mat;

        public GameObject gradientCam;
        public GameObject gradientPlane;

        /// <summary>
        /// Set when a HexagonLevelEditor exists; only Awake reads it.
        /// </summary>
        private bool _isEditor = false;
        /// <summary>
        /// Makes GameReady run its transition only on the first call.
        /// </summary>
        private bool _gameReady = false;

        private void Awake()
        {
            HexagonLevelEditor levelEditor = FindObjectOfType<HexagonLevelEditor>();
            if (levelEditor != null)
            {
                _isEditor = true;
            }

            if (!_isEditor)
            {
                if (!FB.IsInitialized)
                {
                    MonoSingleton<FacebookManager>.Instance.InitFB();
                }
                else
                {
                    // Already initialized, signal an app activation App Event
                    FB.ActivateApp();

                    if (!FB.IsLoggedIn)
                    {
                        facebookManager.FBLogin();
                    }
                }
            }

        }
        // Use this for initialization
        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Reserves room for 1000 simultaneous LeanTween tweens.
            LeanTween.init(1000);
            MonoSingleton<AnalyticsManager>.Instance.Init();
            CrashReporting.Init("YOUR_CRASH_REPORTING_PROJECT_ID", "1.0.0", string.Empty);
            Camera.main.backgroundColor = ColorUtil.HexToColor("d9c7a6");
            // Moves the fade object to y 0, keeping x and z, then fades it from its current colour
            // to transparent over 0.5 s.
            BlackFade.transform.position = new Vector3(BlackFade.transform.position.x, 0, BlackFade.transform.position.z);
            LeanTween.color(BlackFade, new Color(0, 0, 0, 0), .5f);
            Vectrosity.VectorLine.SetCanvasCamera(Camera.main);
            Vectrosity.VectorLine.canvas.sortingOrder = 5;
            // The line canvas draws at sorting order 5, and its CanvasGroup neither blocks
            // raycasts nor is interactable, so drawn lines do not catch UI input.
            Vectrosity.VectorLine.canvas.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
            Vectrosity.VectorLine.canvas.gameObject.GetComponent<CanvasGroup>().interactable = false;

            SceneManager.LoadSceneAsync("Preloader", LoadSceneMode.Additive);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (!pauseStatus)
            {
                // You can also log an app activation App Event in the pauseStatus = false
                // block (i.e. the app is returning to the foreground).

                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    //Handle FB.Init
                    FB.Init(() =>
                    {
                        FB.ActivateApp();
                    });
                }
            }
        }

        public void PreloadComplete()
        {
            MonoSingleton<GROWManager>.Instance.Init();
            GameReady();
        }

        public void Update()
        {
          
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        public void GameReady()
        {

            if (!_gameReady)
            {
                _gameReady = true;
                audioManager.PlayAudio(audioManager.Ambient);
                // The second fade starts only when the first completes, so the Preloader unload
                // and the switch to level select happen while the screen is black.
                LeanTween.color(BlackFade, new Color(0, 0, 0, 1), .5f).setOnComplete(() =>
                {
                    SceneManager.UnloadScene("Preloader");
                    Camera.main.backgroundColor = ColorUtil.HexToColor("F0EAD7");
                    screenManager.ToggleLevelSelect(true);
                    LeanTween.color(BlackFade, new Color(0, 0, 0, 0), .5f).setOnComplete(() =>
                    {

                    });
                });
            }
        }

        /// <summary>
        /// Stores both colours and pushes them to the material's _TopColor and _BottomColor
        /// properties.
        /// </summary>
        public void SetGradient(Color color1, Color color2)
        {
            topColor = color1;
            bottomColor = color2;
            mat.SetColor("_TopColor", topColor);
            mat.SetColor("_BottomColor", bottomColor);
        }
    }
}
