// Stand-ins for Unity's scene loading (UnityEngine.SceneManagement), which keeps the names of the
// loaded scenes and loads no content, and for its crash-report service (UnityEngine.CrashLog), which
// keeps what it was given.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static readonly List<string> loadedScenes = new List<string>();

        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) => loadedScenes.Add(sceneName);
        public static void UnloadScene(string sceneName) => loadedScenes.Remove(sceneName);
    }
}

namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static string projectId, version, user;

        public static void Init(string projectId, string version, string user)
        {
            CrashReporting.projectId = projectId;
            CrashReporting.version = version;
            CrashReporting.user = user;
        }
    }
}
