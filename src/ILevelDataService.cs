using GameSlash;
using GameSlash.GameBattleXmlData;

/// <summary>
/// The current level's data and the tables the battle reads (implemented by LevelDataService).
/// </summary>
public interface ILevelDataService
{
    LevelSharpData GetLevelSharpesData();
    GameLevelXmlData GetLevelXmlData();
    int GetItemTime(int id);
    string GetItemParam(int id, string key);
    DRObstacle GetObstacle(int tableId);
}
