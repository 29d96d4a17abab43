/*
 * Starts the Facebook SDK. Once FB.Init calls back, it logs an app activation and, if nobody is
 * logged in, asks for read permission to the public profile. It then logs either the error or the
 * login state.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Hexagon
{
    public class FacebookManager : BaseManager<FacebookManager>
    {
        public void InitFB()
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
                if (!FB.IsLoggedIn)
                {
                    FBLogin();
                }
            });
        }

        public void FBLogin()
        {
            FB.LogInWithReadPermissions(new List<string> { "public_profile" }, result =>
            {
                if (result.Error != null)
                {
                    Debug.LogError("Facebook login failed: " + result.Error);
                }
                else
                {
                    Debug.Log("Facebook logged in: " + FB.IsLoggedIn);
                }
            });
        }
    }
}
