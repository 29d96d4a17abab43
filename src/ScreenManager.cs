/*
 * Shows or hides the level-select object assigned to LevelSelect.
 */
using UnityEngine;

namespace Hexagon
{
    public class ScreenManager : BaseManager<ScreenManager>
    {
        public GameObject LevelSelect;

        public void ToggleLevelSelect(bool show)
        {
            LevelSelect.SetActive(show);
        }
    }
}
