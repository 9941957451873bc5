/*
 * Implements the game service that the battle logic calls into. Most methods turn a request into
 * an event fired through GameEntry.Event, covering UI refresh, tutorial masks and text, pause and
 * resume, and view messages. The rest read or update the player's saved data, the level
 * statistics, localization, the SDK or haptics. Tutorial progress is kept in Data.Tutorials, and
 * bonus drops are decided and recorded through Statistics.instance.
 */
using System.Collections.Generic;
using GameFramework.Event;
using GameSlash;
using static GameSlash.Logic;
using I2.Loc;
using MoreMountains.NiceVibrations;
using UniRx;
using UnityEngine;
using Event = GameFramework.Event.GameEventArgs;

public class GameService : IGameService {

  public GameService() {

  }

  /// <summary>
  /// Adding a level here is what later makes HasPassTutorial return true for it.
  /// </summary>
  public void PassTutorial(int level) {
    Data.Tutorials.Add(level);
  }

  public bool HasPassTutorial(int level) {
    return Data.Tutorials.Contains(level);
  }

  public void SliceObstacle() {
  }

  public bool CanReLive() {
    return false;
  }

  public void NotifyUpdateUI() {
    GameEntry.Event.Fire(this, new BattleUIRefreshEventArgs(null));
  }

  /// <summary>
  /// An ID of -1 asks for a random item from Battle; any other ID is returned unchanged.
  /// </summary>
  public int CreateBonus(int itemID) {
    if (itemID == -1) {
      return Battle.RandomItemID();
    }
    return itemID;
  }

  /// <summary>
  /// Both values are fractions of the level's total polygon area. For example, with a total of 100,
  /// 40 remaining and 10 removed, area is 0.1 and ratio is 0.3, so 70 percent is cleared; if the
  /// level's Percent is 70 or less, -1 (no drop) is returned.
  /// </summary>
  public int CheckCreateBonus(float removePolyArea) {
    var s = Statistics.instance;
    var area = removePolyArea / s.LevelTotalPolyArea;
    var ratio = (s.LevelRemainPolyArea - removePolyArea) / s.LevelTotalPolyArea;
    // checkFallback runs before either early return, so it sees every removed fraction, even when
    // no item drops.
    s.checkFallback(area);

    if ((1 - ratio) * 100 >= Statistics.instance.LevelStaticData.Percent) {
      return -1;
    }

    DRItems item = s.checkFallDownItem(area);
    if (item == null) {
      return -1;
    }

    // Only an actual drop is recorded in the level statistics before its ID is returned.
    Statistics.instance.AddDropItem(item.Id);

    return item.Id;
  }

  public int SliceTrailID() {
    return Data.SliceEffect;
  }

  public string GetLanguage(string key) {
    return LocalizationManager.GetTranslation(key);
  }

  public void DoItemEnableStatus(int itemID, bool enable) {
    GameEntry.Event.Fire(this, new ItemEnableStatusEventArgs(itemID, enable));
  }

  public void LogTutorialEvent(int index) {
    GameEntry.Sdk.SendEvent("user_guide",
          "level",
        GameLevel.CurrBattleLevelID().ToString(),
          "step",
        index.ToString()
    );
  }

  public void ShowTutorialMask(TutorialInfo info) {
    GameEntry.Event.Fire(this, new TutorialCreateEventArgs(info));
  }

  /// <summary>
  /// This changes the caller's info by setting "show" to "0" and then fires the same create event
  /// as ShowTutorialMask, so listeners tell show from hide by that parameter.
  /// </summary>
  public void HideTutorialMask(TutorialInfo info) {
    info.param["show"] = "0";
    GameEntry.Event.Fire(this, new TutorialCreateEventArgs(info));
  }

  public void ShowTutorialText(TutorialInfo info) {
    GameEntry.Event.Fire(this, new TutorialTextEventArgs(true, info));
  }

  public void HideTutorialText(TutorialInfo info) {
    GameEntry.Event.Fire(this, new TutorialTextEventArgs(false, info));
  }

  public void TutorialDone() {
    GameEntry.Event.Fire(this, new TutorialDoneEventArgs());
  }

  public void ShowTutorialBuyItem(TutorialInfo info) {
    GameEntry.Event.Fire(this, new TutorialCreateEventArgs(info));
  }

  public void SendTutorialEvent(string operation, Dictionary<string, string> param = null) {
    GameEntry.Event.Fire(this, new TutorialEventArgs(operation, param));
  }

  public void PauseGame() {
    GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIPause));
  }

  public void ResumeGame() {
    GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIResume));
  }

  /// <summary>
  /// Nothing vibrates when the player has vibration turned off; an Impact value outside the three
  /// handled cases throws ArgumentOutOfRangeException.
  /// </summary>
  public void TriggerVibrate(Impact impact) {
    if (!GameSlash.Logic.Data.Setting.isOpenVibrate) {
      return;
    }

    switch (impact) {
      case global::Impact.Light:
        MMVibrationManager.Haptic(HapticTypes.LightImpact);
        break;
      case global::Impact.Medium:
        MMVibrationManager.Haptic(HapticTypes.MediumImpact);
        break;
      case global::Impact.Heavy:
        MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        break;
      default:
        throw new System.ArgumentOutOfRangeException("impact", impact, null);
    }
  }

  public void NotifyViewMessage(GameToViewInfo info) {
    GameEntry.Event.Fire(this, new GameToViewEvent(info));
  }
}
