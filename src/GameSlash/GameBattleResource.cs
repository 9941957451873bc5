using System.Collections.Generic;

namespace GameSlash
{
    /// <summary>
    /// 战斗资源。The battle's assets, loaded by their full paths and fetched by short name (the file name).
    /// </summary>
    public static class GameBattleResource
    {
        public static class BattleResource
        {
            private static readonly Dictionary<string, UnityEngine.Object> s_Assets = new Dictionary<string, UnityEngine.Object>();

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
