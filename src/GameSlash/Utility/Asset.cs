/*
 * Builds asset paths under Assets/GameMain by placing a short name between a fixed folder and a
 * fixed extension, with one method per kind of asset. For example, GetUIFormAsset("MainUI") gives
 * "Assets/GameMain/UI/UIForms/MainUI.prefab". The name is not checked. A name containing a slash
 * reaches into a subfolder, and a name that already ends in the extension gets it twice.
 */
namespace GameSlash.Utility
{
    /// <summary>
    /// Asset paths by kind and short name. The file name is the asset's short name, by which the battle
    /// resources are fetched again once loaded.
    /// </summary>
    public static class Asset
    {
        /// <summary>
        /// Data tables and configs are both .txt files, told apart only by their folder.
        /// </summary>
        public static string GetDataTableAsset(string assetName)
        {
            return string.Format("Assets/GameMain/DataTables/{0}.txt", assetName);
        }

        public static string GetConfigAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Configs/{0}.txt", assetName);
        }

        public static string GetDictionaryAsset(string assetName)
        {
            // Localization dictionaries are XML, and so are the battle level data files built by
            // GetBattleLevelDataAsset.
            return string.Format("Assets/GameMain/Localization/{0}.xml", assetName);
        }

        public static string GetAtlasAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/Atlas/{0}.asset", assetName);
        }

        public static string GetUIFormAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/UIForms/{0}.prefab", assetName);
        }

        public static string GetUIItemsAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/UIItems/{0}.prefab", assetName);
        }

        public static string GetItemEffectsAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/ItemEffects/{0}.prefab", assetName);
        }

        public static string GetBattleLevelDataAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/LevelData/{0}.xml", assetName);
        }

        public static string GetBattlePrefabAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/Prefabs/{0}.prefab", assetName);
        }

        public static string GetBattleItemEffectsAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/ItemEffects/{0}.prefab", assetName);
        }

        public static string GetBattleMaterialAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/Materials/{0}.mat", assetName);
        }

        public static string GetBattleShaderAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/Shaders/{0}.shader", assetName);
        }

        public static string GetBattleTutorialAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/Tutorial/{0}.prefab", assetName);
        }

        /// <summary>
        /// Dart icons are plain .png textures, the only image extension in this class, and unlike
        /// the other battle getters the method name has no Asset suffix.
        /// </summary>
        public static string GetBattleDartIcon(string assetName)
        {
            return string.Format("Assets/GameMain/Battle/Icons/{0}.png", assetName);
        }
    }
}
