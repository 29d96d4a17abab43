/*
 * Gives every manager shortcut properties for the other managers. Each shortcut goes through
 * MonoSingleton, which looks its instance up on first use, so it works whichever manager woke
 * first, provided the scene holds one of that type.
 */
namespace Hexagon
{
    /// <summary>
    /// T is the manager class itself, so each manager is its own MonoSingleton.
    /// </summary>
    public class BaseManager<T> : MonoSingleton<T> where T : BaseManager<T>
    {
        public EventManager eventManager
        {
            get
            {
                return MonoSingleton<EventManager>.Instance;
            }
        }

        public LevelManager levelManager
        {
            get
            {
                return MonoSingleton<LevelManager>.Instance;
            }
        }

        public AudioManager audioManager
        {
            get
            {
                return MonoSingleton<AudioManager>.Instance;
            }
        }

        public ScreenManager screenManager
        {
            get
            {
                return MonoSingleton<ScreenManager>.Instance;
            }
        }

        public FacebookManager facebookManager
        {
            get
            {
                return MonoSingleton<FacebookManager>.Instance;
            }
        }
    }
}
