using UnityEngine;

namespace Hexagon
{
    /// <summary>
    /// Instance is the T in the scene, found once and kept until it is destroyed.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }
    }
}
