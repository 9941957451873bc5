/*
 * Extension that validates a dictionary name, maps it to an asset via
 * Utility.Asset.GetDictionaryAsset, and passes both to LocalizationComponent.LoadDictionary.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace GameSlash
{
    /// <summary>
    /// 本地化组件扩展
    /// </summary>
    public static class LocalizationExtension
    {
        public static void LoadDictionary(this LocalizationComponent localizationComponent, string dictionaryName,
            object userData = null)
        {
            // Null or empty names only log a warning; no load is started.
            if (string.IsNullOrEmpty(dictionaryName))
            {
                Log.Warning("Dictionary name is invalid.");
                return;
            }

            localizationComponent.LoadDictionary(dictionaryName, Utility.Asset.GetDictionaryAsset(dictionaryName),
                userData);
        }
    }
}
