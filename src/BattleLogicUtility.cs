/*
 * Manages battle item entities in the game context, each keyed by a string formatted from the item
 * ID. ReleaseItem replaces any live entity under that key with a new one. GetIteminfo reads that
 * entity's info back. GetItemShieldCount reads a separate shield count from the gameInfo context.
 */
using static GameSlash.Logic;
using System.Linq;
using UnityEngine;
using Entitas;


public static class BattleLogicUtility
{
	public static ItemInfo ReleaseItem(int itemID, int duration)
	{
		ItemInfo info = new ItemInfo(itemID, duration);
		GameContext gameCon = Contexts.sharedInstance.game;

        string key = string.Format(BattleConst.Item_ID_Format, itemID);

        //移除当前使用的item
        var entities = gameCon.GetEntitiesWithItemInfo(key);
        foreach (var item in entities)
        {
            if (!item.hasDestroyed)
            {
                item.AddDestroyed(DestroyType.NormalDestroy);
            }
        }

        //创建新物品
		var newItem = gameCon.CreateEntity();
        newItem.AddItemInfo(key, info);
		return info;
	}

    public static int GetItemShieldCount()
    {
        GameInfoContext gameInfo = Contexts.sharedInstance.gameInfo;
        if (!gameInfo.hasItemShield)
        {
            // Returns zero when the shield component is absent.
            return 0;
        }
  
        return gameInfo.itemShield.Count;
    }

    public static ItemInfo? GetIteminfo(int itemID)
    {
        string key = string.Format(BattleConst.Item_ID_Format, itemID);
        var items = Contexts.sharedInstance.game.GetEntitiesWithItemInfo(key);
        if (items.Count == 0)
        {
            return null;
        }
        // Only the first match is checked. If it is disabled, destroyed or lacks item info, the
        // result is null even when other matches exist.
        GameEntity item = items.First();
        if (item == null || !item.isEnabled || item.hasDestroyed || !item.hasItemInfo)
        {
            return null;
        }
        return item.itemInfo.Info;
    }
}
