using UnityEngine;

namespace Hexagon
{
    /// <summary>
    /// Present only in the level-editing scene; Main leaves Facebook alone when it finds one.
    /// </summary>
    public class HexagonLevelEditor : MonoBehaviour
    {
    }
}
