/*
 * Answers battle-side data queries from GameSlash.Logic tables and the GameFramework data table.
 * Level lookups use the controller's CurrentLvId at the time of each call, so they follow the
 * current level, while item and dart lookups go by id.
 */
using GameFramework;
using GameFramework.DataTable;
using GameSlash;
using static GameSlash.Logic;
using GameSlash.GameBattleXmlData;

/// <summary>
/// 战斗相关逻辑需要获取引擎当中的数据时通过这里查询，可以将所有类直接相关的查询都放在这里
/// !!!禁止获取上下文数据!!!
/// </summary>
public class LevelDataService : ILevelDataService
{
    private GameController controller;

    /// <summary>
    /// The controller is kept only to read the current level id.
    /// </summary>
    public LevelDataService(GameController controller) 
    {
        this.controller = controller;
    }


    /// <summary>
    /// 获取当前关卡的刀气配置
    /// </summary>
    public LevelSharpData GetLevelSharpesData()
    {
        return Sharpes.GetLevelMapData(controller.CurrentLvId);
    }

    /// <summary>
    /// 获取当前关卡的结构数据
    /// </summary>
    public GameLevelXmlData GetLevelXmlData()
    {
        return Common.GetLevelXmlData(controller.CurrentLvId);
    }

    /// <summary>
    /// 获取全部道具
    /// </summary>
    public DRItems[] GetItems()
    {
        return Items.GetDrItems();
    }

    public DRItems GetItemByID(int id)
    {
        return Items.GetDrItems(id);
    }

    public string GetItemName(int id)
    {
        return Items.GetItemName(id);
    }

    public int GetItemTime(int id)
    {
        return Items.GetTime(id);
    }

    public string GetItemEffect(int id)
    {
        return Items.GetDrItems(id).Animation;
    }

    public string GetItemParam(int id, string key)
    {
        // Reads the item's Params with the key directly; an absent key behaves as that
        // collection's indexer does.
        return Items.GetDrItems(id).Params[key];
    }

    public bool GetDartCanSlash(int id)
    {
        return Dart.GetDart(id).CanSlash;
    }
    public bool GetDartIgnoreObstacle(int id) {
        return Dart.GetDart(id).IgnoreObstacle;
    }

    public string GetDartParam(int id, string key)
    {
        return Dart.GetDart(id).GetStringParam(key);

    }

    public DRObstacle GetObstacle(int tableId)
    {
        // Obstacle rows come straight from the DRObstacle data table rather than through Logic.
        return GameEntry.DataTable.GetDataTable<DRObstacle>().GetDataRow(tableId);
    }
}
