// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: it initialises and logs in at
// once, and counts app activations.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class LoginResult
    {
        public string Error;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static int activations { get; private set; }
        public static readonly List<string> permissions = new List<string>();

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() => activations++;

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<LoginResult> callback)
        {
            FB.permissions.AddRange(permissions);
            IsLoggedIn = true;
            // Error is always null here, so the callback never sees a failed or cancelled login,
            // which the real SDK can report.
            callback(new LoginResult());
        }

        internal static void Reset()
        {
            IsInitialized = IsLoggedIn = false;
            activations = 0;
            permissions.Clear();
        }
    }
}
