// Stand-in for UnityGameFramework's ConfigComponent and LocalizationComponent: key/value text assets.
using System.Collections.Generic;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>Keeps the "key TAB value" lines of the text assets it loads.</summary>
    public abstract class KeyValueComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public string GetString(string key)
        {
            return m_Values.TryGetValue(key, out string value) ? value : null;
        }

        protected void LoadValues(string assetName, object userData)
        {
            // No failure callback is passed, so a missing asset is only logged by
            // ResourceComponent. No load success or failure event is fired either, unlike the
            // framework's config and localization components.
            GameFrameworkEntry.GetComponent<ResourceComponent>().LoadAsset(assetName, new LoadAssetCallbacks(
                (name, asset, duration, data) =>
                {
                    foreach (string line in ((TextAsset)asset).text.Split('\n'))
                    {
                        string[] pair = line.TrimEnd('\r').Split('\t', 2);
                        if (pair.Length == 2 && !pair[0].StartsWith('#'))
                        {
                            m_Values[pair[0]] = pair[1];
                        }
                    }
                }), userData);
        }
    }

    public sealed class ConfigComponent : KeyValueComponent
    {
        public void LoadConfig(string configName, string configAssetName, object userData)
        {
            LoadValues(configAssetName, userData);
        }
    }

    public sealed class LocalizationComponent : KeyValueComponent
    {
        public void LoadDictionary(string dictionaryName, string dictionaryAssetName, object userData)
        {
            LoadValues(dictionaryAssetName, userData);
        }
    }
}
