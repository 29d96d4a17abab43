// Stand-ins for the analytics and GROW services: the game names no SDK behind them, so each keeps and
// logs what it was asked.
using System.Collections.Generic;
using UnityEngine;

namespace Hexagon
{
    public class AnalyticsManager : MonoBehaviour
    {
        public readonly List<string> asked = new List<string>();

        public void Init()
        {
            asked.Add("Init");
            Debug.Log("Analytics: Init");
        }
    }

    public class GROWManager : MonoBehaviour
    {
        public readonly List<string> asked = new List<string>();

        public void Init() => Ask("Init");
        public void ShowLoader() => Ask("ShowLoader");

        void Ask(string request)
        {
            asked.Add(request);
            Debug.Log("GROW: " + request);
        }
    }
}
