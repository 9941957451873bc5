/*
 * Extension on the framework ConfigComponent that maps a config name to its asset through
 * Utility.Asset.GetConfigAsset and forwards both, with the user data, to the component's own
 * LoadConfig.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace GameSlash
{
    /// <summary>
    /// 配置组件扩展
    /// </summary>
    public static class ConfigExtension
    {
        /// <summary>
        /// 加载配置。
        /// </summary>
        /// <param name="configComponent">配置组件。</param>
        /// <param name="configName">配置名称。</param>
        /// <param name="userData">用户自定义数据。</param>
        public static void LoadConfig(this ConfigComponent configComponent, string configName, object userData = null)
        {
            // Null or empty names only log a warning and return without starting a load.
            if (string.IsNullOrEmpty(configName))
            {
                Log.Warning("Config name is invalid.");
                return;
            }
            configComponent.LoadConfig(configName, Utility.Asset.GetConfigAsset(configName), userData);
        }
    }
}
