/*
 * Context that opens the buy-item UI as a battle message window.
 */
using GameSlash;
using SlashUIFramework;
using UnityEngine;

public class ItemBuyUIContext : SlashUIFramework.UIContext
{
    public ItemBuyUIContext() : base(UINameConst.BuyItemUI, SlashUIFramework.UIContext.UIFormat.Battle_Message)
    {
        
    }
}
