using static GameSlash.Logic;
using System.Linq;
using UnityEngine;
using Entitas;


/// <summary>
/// Helpers for items the player uses and for the shield count, working on the shared game contexts.
/// </summary>
public static class BattleLogicUtility
{
	/// <summary>
	/// Only one entity per item ID is kept: any live entity under the "item_{id}" key is destroyed
	/// before the new one is made, e.g. item 3 uses key "item_3".
	/// </summary>
	public static ItemInfo ReleaseItem(int itemID, int duration)
	{
		ItemInfo info = new ItemInfo(itemID, duration);
		GameContext gameCon = Contexts.sharedInstance.game;

        string aTypeKey = string.Format(BattleConst.Item_ID_Format, itemID);

        //移除当前使用的item
        var aEntities = gameCon.GetEntitiesWithItemInfo(aTypeKey);
        foreach (var item in aEntities)
        {
            if (!item.hasDestroyed)
            {
                item.AddDestroyed(DestroyType.NormalDestroy);
            }
        }

        //创建新物品
		var newItem = gameCon.CreateEntity();
        newItem.AddItemInfo(aTypeKey, info);
		return info;
	}

    /// <summary>
    /// Returns 0 when no shield component is present, never a missing value.
    /// </summary>
    public static int GetItemShieldCount()
    {
        GameInfoContext gameInfoEntity = Contexts.sharedInstance.gameInfo;
        if (!gameInfoEntity.hasItemShield)
        {
            return 0;
        }
  
        return gameInfoEntity.itemShield.Count;
    }

    /// <summary>
    /// Returns null when no entity has the key or the first one found is disabled, destroyed or
    /// lacks ItemInfo; other matches are not checked.
    /// </summary>
    public static ItemInfo? GetIteminfo(int itemID)
    {
        string key = string.Format(BattleConst.Item_ID_Format, itemID);
        var iterms = Contexts.sharedInstance.game.GetEntitiesWithItemInfo(key);
        if (iterms.Count == 0)
        {
            return null;
        }
        GameEntity item = iterms.First();
        if (item == null || !item.isEnabled || item.hasDestroyed || !item.hasItemInfo)
        {
            return null;
        }
        return item.itemInfo.Info;
    }
}
