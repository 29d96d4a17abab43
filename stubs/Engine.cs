// The host's part of the Unity stand-in, not Unity API: the one scene, the clock, input and the frame
// loop that the engine would run, for the example and the tests to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine.CrashLog;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static int frame;
        internal static List<KeyCode> pressed = new List<KeyCode>();
        static List<KeyCode> _nextKeys = new List<KeyCode>();
        static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> _routines = new List<Routine>();

        public static bool quitRequested;
        public static readonly List<string> log = new List<string>();

        internal static void Write(string message)
        {
            log.Add(message);
            Console.WriteLine(message);
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        // One 1/60 s frame: Start once, then Update, on every active behaviour, then the coroutines.
        public static void Frame()
        {
            frame++;
            pressed = _nextKeys;
            _nextKeys = new List<KeyCode>();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                // Start waits only for the object to be active, not for the behaviour to be
                // enabled, unlike Unity, which skips Start and Update on a disabled behaviour.
                if (behaviour && behaviour.gameObject.activeInHierarchy && _started.Add(behaviour))
                {
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy && _started.Contains(behaviour))
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Routine routine in _routines.Where(r => frame >= r.frame && Time.time + 1e-4f >= r.time).ToList())
            {
                _routines.Remove(routine);
                if (routine.owner && routine.owner.gameObject.activeInHierarchy)
                {
                    Step(routine);
                }
            }
            pressed.Clear();
        }

        internal static void Step(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds until Time.time reaches it.
        static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.frame = frame + 1;
                // Any yielded value other than WaitForSeconds, a Coroutine included, waits just
                // one frame, unlike Unity, which waits for a yielded coroutine to finish.
                routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                _routines.Add(routine);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        public static void Press(KeyCode key) => _nextKeys.Add(key);

        /// <summary>
        /// Sends OnMouseDown to each behaviour with no collider or active check, unlike Unity,
        /// which needs a collider under the pointer.
        /// </summary>
        public static void Click(GameObject go) => go.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnMouseDown"));

        public static void Pause(bool paused) => Behaviours().ToList().ForEach(b => b.Send("OnApplicationPause", paused));

        // Destroys every object, so singletons let go of them, and clears every stand-in's state.
        public static void Reset()
        {
            scene.ToList().ForEach(Object.Destroy);
            _routines.Clear();
            _started.Clear();
            _nextKeys.Clear();
            log.Clear();
            frame = 0;
            quitRequested = false;
            Application.isPlaying = true;
            Screen.sleepTimeout = 0;
            LayerMask.userLayers.Clear();
            Resources.loaded.Clear();
            SceneManager.loadedScenes.Clear();
            CrashReporting.Init(null, null, null);
            FB.Reset();
            LeanTween.capacity = 0;
        }
    }
}
