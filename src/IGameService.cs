using System.Collections.Generic;

/// <summary>
/// What the battle asks of the rest of the game (implemented by GameService).
/// </summary>
public interface IGameService
{
    void PassTutorial(int level);
    bool HasPassTutorial(int level);
    int CreateBonus(int itemID);
    int SliceTrailID();
    void DoItemEnableStatus(int itemID, bool enable);
    void LogTutorialEvent(int index);
    void ShowTutorialMask(TutorialInfo info);
    void HideTutorialText(TutorialInfo info);
    void TutorialDone();
    void ShowTutorialBuyItem(TutorialInfo info);
    void SendTutorialEvent(string operation, Dictionary<string, string> param = null);
    void PauseGame();
    void ResumeGame();
    void TriggerVibrate(Impact impact);
    void NotifyViewMessage(GameToViewInfo info);
}
