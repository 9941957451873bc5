/*
 * Collects constant battle keys in one place: sound effect names, prefab names, a far-off position
 * value and the coin item id. It also holds the format string that builds item keys from ids.
 */
using UnityEngine;

internal static class BattleConst
{
    public const string Sound_Effect_Battle_SliceStar = "Effect_Battle_SliceStar";
    public const string Sound_Effect_Battle_SliceSucess = "Effect_Battle_SliceSucess";
    public const string Sound_Effect_Battle_SliceUnsuccess = "Effect_Battle_SliceUnsuccess";
    public const string Sound_Effect_Battle_SliceFail = "Effect_Battle_SliceFail";
    public const string Sound_Effect_Battle_SliceOver = "Effect_Battle_SliceOver";
    public const string Sound_Effect_Battle_Item_Use_Guard = "Effect_Battle_Item_Use_Guard";
    public const string Sound_Effect_Battle_Item_ShieldBroke = "Effect_Battle_Item_ShieldBroke";
    public const string Sound_Effect_Battle_Item_Use_Slow = "Effect_Battle_Item_Use_Slow";
    public const string Sound_Effect_Battle_Item_Use_Bomb = "Effect_Battle_Item_Use_Bomb";
    public const string Sound_Effect_Battle_Item_Use_FireSlade = "Effect_Battle_Item_Use_FireSlade";
    public const string Sound_Effect_Battle_Item_Use_Transform = "Effect_Battle_Item_Use_Transform";
    public const string Sound_Effect_Battle_Item_Get_Coin = "Effect_Battle_Item_Get_Coin";

    public const string Prefeb_TutorialHand = "P_TutorialHand";
    public const string Prefeb_TutorialRedLineHand = "P_TutorialRedLineHand";
    public const string Prefeb_Reward = "P_Reward";

    /// <summary>
    /// Holds (-9999, -9999, 0), because the two-argument Vector3 constructor leaves z at 0.
    /// </summary>
    public static readonly Vector3 Vector2Const = new Vector3(-9999, -9999);

    public const int Item_Coin_ID = 6;
    /// <summary>
    /// Filled by string.Format with an id; for example, the coin id 6 gives "item_6".
    /// </summary>
    public const string Item_ID_Format = "item_{0}";
}
