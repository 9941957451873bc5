/*
 * Holds the framework's components in static properties that the rest of the game reads through
 * GameEntry. It also drives the start scene's loading bar through a static instance. The
 * properties are filled in Start, so they are null until that runs. The player data is saved when
 * the app pauses and when it quits.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace GameSlash
{
    /// <summary>
    /// 游戏入口。The object of the start scene that gives the game the framework's components, read from
    /// the framework once they have woken, and the start's loading bar.
    /// </summary>
    public partial class GameEntry : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_LoadingUI = null;

        [SerializeField]
        private Slider m_LoadingBar = null;

        /// <summary>
        /// Set in Start. The static loading-bar methods use it and do nothing while it is unset.
        /// </summary>
        private static GameEntry s_Instance;

        public static BaseComponent Base { get; private set; }

        public static DataTableComponent DataTable { get; private set; }

        public static EventComponent Event { get; private set; }

        public static ResourceComponent Resource { get; private set; }

        public static SoundComponent Sound { get; private set; }

        public static UIComponent UI { get; private set; }

        public static SdkComponent Sdk { get; private set; }

        public static LocalizeCompExt LocalizeComponent { get; private set; }

        /// <summary>
        /// Start runs after the Awake of the scene's active objects, so components that register
        /// when they wake can be found here.
        /// </summary>
        private void Start()
        {
            s_Instance = this;
            Base = GameFrameworkEntry.GetComponent<BaseComponent>();
            DataTable = GameFrameworkEntry.GetComponent<DataTableComponent>();
            Event = GameFrameworkEntry.GetComponent<EventComponent>();
            Resource = GameFrameworkEntry.GetComponent<ResourceComponent>();
            Sound = GameFrameworkEntry.GetComponent<SoundComponent>();
            UI = GameFrameworkEntry.GetComponent<UIComponent>();
            Sdk = GameFrameworkEntry.GetComponent<SdkComponent>();
            LocalizeComponent = GameFrameworkEntry.GetComponent<LocalizeCompExt>();
        }

        /// <summary>
        /// Saving on pause as well as on quit keeps progress if the app is sent to the background
        /// and then closed without a quit callback.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Logic.Data.Save();
            }
        }

        private void OnApplicationQuit()
        {
            Logic.Data.Save();
        }

        /// <summary>Moves the start's loading bar to percent (0 to 1).</summary>
        public static void SetLoadingPercent(float percent)
        {
            // Skipping an unchanged value avoids repeating the same log line on every call.
            if (s_Instance != null && s_Instance.m_LoadingBar != null && s_Instance.m_LoadingBar.value != percent)
            {
                s_Instance.m_LoadingBar.value = percent;
                // "{0:0}" rounds to a whole number: a percent of 0.456 logs "Loading 46%".
                Log.Info("Loading {0:0}%", percent * 100);
            }
        }

        /// <summary>Hides the start's loading bar once the main menu shows.</summary>
        public static void HideLoadingUI()
        {
            if (s_Instance != null && s_Instance.m_LoadingUI != null)
            {
                s_Instance.m_LoadingUI.SetActive(false);
            }
        }
    }
}
