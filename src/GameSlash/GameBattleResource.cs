using System;
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.Resource;

namespace GameSlash
{
    /// <summary>
    /// 战斗资源。The battle's assets: queued by full path, preloaded through the resource component, and fetched
    /// by short name (the file name).
    /// </summary>
    public static class GameBattleResource
    {
        public static class BattleResource
        {
            private static readonly Dictionary<string, UnityEngine.Object> s_Assets = new Dictionary<string, UnityEngine.Object>();
            private static readonly List<string> s_PreloadAssets = new List<string>();

            /// <summary>An asset only the current level needs.</summary>
            public static void AddCurrentLevelPreloadAsset(string assetPath)
            {
                Add(assetPath);
            }

            /// <summary>An asset every level needs.</summary>
            public static void AddLevelCommonPreloadAsset(string assetPath)
            {
                Add(assetPath);
            }

            private static void Add(string assetPath)
            {
                if (!s_PreloadAssets.Contains(assetPath) && !s_Assets.ContainsKey(Path.GetFileNameWithoutExtension(assetPath)))
                {
                    s_PreloadAssets.Add(assetPath);
                }
            }

            /// <summary>
            /// Loads every queued asset; onProgress gets the share loaded (0 to 1) after each, onSuccess runs once
            /// all have answered. An asset that fails to load is logged and stays missing.
            /// </summary>
            public static void StartPreLoadAsset(Action<float> onProgress, Action onSuccess)
            {
                List<string> assetPaths = new List<string>(s_PreloadAssets);
                s_PreloadAssets.Clear();
                if (assetPaths.Count == 0)
                {
                    onProgress(1f);
                    onSuccess();
                    return;
                }

                int answered = 0;
                Action onAnswer = () =>
                {
                    answered++;
                    onProgress((float)answered / assetPaths.Count);
                    if (answered == assetPaths.Count)
                    {
                        onSuccess();
                    }
                };
                foreach (string assetPath in assetPaths)
                {
                    GameEntry.Resource.LoadAsset(assetPath, new LoadAssetCallbacks(
                        (assetName, asset, duration, userData) =>
                        {
                            s_Assets[Path.GetFileNameWithoutExtension(assetName)] = (UnityEngine.Object)asset;
                            onAnswer();
                        },
                        (assetName, status, errorMessage, userData) =>
                        {
                            Log.Error("Can not preload battle asset '{0}' with error message '{1}'.", assetName, errorMessage);
                            onAnswer();
                        }));
                }
            }

            /// <summary>Forgets every loaded battle asset, e.g. on the way back to the main menu.</summary>
            public static void UnloadAllLevel()
            {
                s_Assets.Clear();
                s_PreloadAssets.Clear();
            }

            /// <summary>The loaded asset of that short name, or null.</summary>
            public static UnityEngine.Object GetAsset(string assetName)
            {
                return s_Assets.TryGetValue(assetName, out UnityEngine.Object asset) ? asset : null;
            }

            public static T GetAsset<T>(string assetName) where T : UnityEngine.Object
            {
                return GetAsset(assetName) as T;
            }

            public static bool HasAsset(string assetName)
            {
                return s_Assets.ContainsKey(assetName);
            }
        }
    }
}
