/*
 * Holds the UI form names as constants, so callers pass one compiler-checked name instead of a
 * literal. Each value equals its constant's name and is put into the prefab path unchanged, so it
 * must match the prefab file name exactly, case included.
 */
namespace GameSlash
{
    /// <summary>
    /// Short names of the UI form prefabs (Utility.Asset.GetUIFormAsset gives the path).
    /// </summary>
    public static class UINameConst
    {
        public const string BattleFailUI = "BattleFailUI";
        public const string BattleFailPhaseProgressUI = "BattleFailPhaseProgressUI";
        public const string BattlePauseUI = "BattlePauseUI";
        public const string BattleShopUI = "BattleShopUI";
        public const string BattleSliceFailUI = "BattleSliceFailUI";
        public const string BattleSuccUI = "BattleSuccUI";
        /// <summary>
        /// BattleSuccUI and BattleSuccessUI are different strings, so each one opens whichever
        /// prefab carries that exact name.
        /// </summary>
        public const string BattleSuccessUI = "BattleSuccessUI";
        public const string BattleUI = "BattleUI";
        public const string BattleVideoRewardUI = "BattleVideoRewardUI";
        public const string BuyItemUI = "BuyItemUI";
        public const string ConfirmUI = "ConfirmUI";
        public const string GameLoadUI = "GameLoadUI";
        public const string LevelUI = "LevelUI";
        public const string LevelRewardUI = "LevelRewardUI";
        public const string LifeItemsUI = "LifeItemsUI";
        public const string LoadUI = "LoadUI";
        public const string MainUI = "MainUI";
        public const string MaskUI = "MaskUI";
        public const string ReadyUI = "ReadyUI";
        public const string ResourceBarUI = "ResourceBarUI";
        public const string ReviewRewardUI = "ReviewRewardUI";
        public const string SettingUI = "SettingUI";
        public const string ShopUI = "ShopUI";
        public const string SliceEffectUI = "SliceEffectUI";
        /// <summary>
        /// Unlike the others, this name has no UI suffix; the prefab must be named StageComplete to
        /// be found.
        /// </summary>
        public const string StageComplete = "StageComplete";
        public const string StartUI = "StartUI";
        public const string TipMessageUI = "TipMessageUI";
        public const string TutorialBuyItemUI = "TutorialBuyItemUI";
        public const string WinUI = "WinUI";
    }
}
