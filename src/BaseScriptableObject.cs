using UnityEngine;

namespace Hexagon
{
    /// <summary>
    /// isActive marks a pooled instance as taken.
    /// </summary>
    public class BaseScriptableObject : ScriptableObject
    {
        public bool isActive;
    }
}
