/*
 * Keeps the current level and its end status, and moves a level from being created to being
 * played. StartLevel sets the creating flag and starts LineManager. The first Stop_Removing_Lines
 * after that clears the flag and raises Start_Playing; later ones change nothing.
 */
namespace Hexagon
{
    /// <summary>
    /// Starts and ends levels. A level is being created from StartLevel until its first collect cycle
    /// stops; then it is played.
    /// </summary>
    public class LevelManager : BaseManager<LevelManager>
    {
        public HexagonGrid grid = new HexagonGrid();
        public LevelConfig currentLevelConfig;
        public LevelEndStatus levelEndStatus;

        private bool _isCreatingLevel = false;

        public bool isCreatingLevel
        {
            get
            {
                return _isCreatingLevel;
            }
        }

        private void Start()
        {
            // The handler is attached in Start, so a Stop_Removing_Lines raised before this
            // manager's Start is missed.
            eventManager.OnLevel_Stop_Removing_Lines += EventManager_OnLevel_Stop_Removing_Lines;
        }

        private void EventManager_OnLevel_Stop_Removing_Lines()
        {
            if (_isCreatingLevel)
            {
                _isCreatingLevel = false;
                eventManager.InvokeLevelEvent(LevelEventType.Start_Playing);
            }
        }

        public void StartLevel(LevelConfig levelConfig)
        {
            currentLevelConfig = levelConfig;
            // This gives a fresh default status: not completed, with EndReason.None.
            levelEndStatus = new LevelEndStatus();
            _isCreatingLevel = true;
            MonoSingleton<LineManager>.Instance.Init();
        }

        public void EndLevel(bool completed, EndReason reason)
        {
            levelEndStatus = new LevelEndStatus { Completed = completed, EndReason = reason };
            eventManager.InvokeLevelEvent(LevelEventType.Stop_Playing);
            // Stop_Playing is raised before Start_Destroying_Level, so listeners see play stop
            // before teardown begins.
            eventManager.InvokeLevelEvent(LevelEventType.Start_Destroying_Level);
        }
    }
}
