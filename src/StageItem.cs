/*
 * Draws one phase cell in the stage list. From the phase's level IDs and the saved level data, it
 * picks the lock, start and pass visuals and colours each level's stars and button. On a click it
 * plays an ad, fires the loading event and records how the level was entered.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StageItem : MonoBehaviour {

    public Image[] ButtonLevelBKs;
    public Button[] ButtonLevels;
    public Button ButtonLock;
    public Button ButtonStart;
    public Image[] ImageLevels;
    public Image[] ImageStars1;
    public Image[] ImageStars2;
    public Image[] ImageStars3;
    public Image[] ImageStars4;
    public Image[] ImageStars5;
    public TextMeshProUGUI TMPStageInfo;
    public Transform TransformLock;
    public Transform[] TransformPass;
    public Transform TransformUnLock;
    public Transform TransformUnPass;

    GameSlash.DRPhaseUnlock _DRPhases;

    List<int> _LevelIDs;

    int _PhaseID;
    private bool _HasUnLock() {
        // A phase counts as unlocked when any of its levels has saved data.
        return _LevelIDs.FindAll((int id) => {
            return GameSlash.Logic.GameLevel.GetLevelDataByID(id) != null;
        }).Count > 0;
    }

    private void _RefreshUI() {
        bool hasUnLock = _HasUnLock();
        bool hasPass = GameSlash.Logic.GameLevelPhase.HasPassPhase(_PhaseID);
        // A full pass needs HasPassPhase and every level at three stars, for example 15 stars for
        // 5 levels.
        bool isPass = hasPass && GameSlash.Logic.GameLevelPhase.GetPhaseStarNum(_PhaseID) == _LevelIDs.Count * 3;
        TransformLock.gameObject.SetActive(!hasPass);
        TransformUnLock.gameObject.SetActive(hasPass);

        for (int i = 0; i < TransformPass.Length; ++i) {
            TransformPass[i].gameObject.SetActive(isPass);
        }
        TransformUnPass.gameObject.SetActive(!isPass);
        GameSlash.GameEntry.LocalizeComponent.SetParam(TMPStageInfo, "Info", _DRPhases.Id.ToString());
        if (hasUnLock) {
            _RefreshUnLockUI(hasPass);
        } else {
            _RefreshLockUI();
        }
    }

    private void _RefreshLockUI() {
        // The clamp makes a first level of 1 or 2 both give 1, which always shows Start;
        // otherwise, for example with a first level of 6, the previous phase must be passed.
        int lastLevelID = Math.Max(1, _LevelIDs[0] - 1);
        bool hasUnLock = lastLevelID == 1 || GameSlash.Logic.GameLevelPhase.HasPassPhase(_PhaseID - 1);
        ButtonStart.gameObject.SetActive(hasUnLock);
        ButtonLock.gameObject.SetActive(!hasUnLock);
    }

    private void _RefreshLevelUI(int levelID, Image[] imageStars, Image buttonBK, Image buttonIcon) {
        GameSlash.GameData.Level level = GameSlash.Logic.GameLevel.GetLevelDataByID(levelID);
        GameSlash.DRLevels row = GameSlash.GameEntry.DataTable.GetDataTable<GameSlash.DRLevels>().GetDataRow(levelID);
        // The button background takes the phase colour only at three stars; otherwise it is grey.
        bool hasUnLock = level != null && level.maxStarCount == 3;
        Color starColor = new Color(0.66f, 0.66f, 0.66f,1);
        Color lightColor = new Color(0.99f, 0.73f, 0.1f);
        for (int j = 0; j < imageStars.Length; ++j) {
            // Stars with an index below maxStarCount light up, so a value of 2 lights stars 0 and
            // 1; a level with no saved data leaves all of them grey.
            imageStars[j].color = level != null && j <= level.maxStarCount - 1 ? lightColor : starColor;
            buttonIcon.sprite = GameSlash.GameAtalasResource.Instance.GetSprite("Scene001", row.icon);
            buttonIcon.SetNativeSize();
        }

        buttonBK.color = hasUnLock ? GameSlash.Logic.GameLevelPhase.GetButtonBKColor(row.Phase) : new Color(0.71f, 0.73f, 0.78f);
    }

    private void _RefreshUnLockUI(bool isPass) {
        // Fixed at five rows, so the phase needs at least five level IDs, buttons, backgrounds and
        // images.
        Image[][] imageStars = new Image[][] { ImageStars1, ImageStars2, ImageStars3, ImageStars4, ImageStars5 };
        for (int i = 0; i < imageStars.Length; ++i) {
            // Only the first level is playable until the whole phase is fully passed.
            ButtonLevels[i].interactable = isPass || i == 0;
            _RefreshLevelUI(_LevelIDs[i], imageStars[i], ButtonLevelBKs[i], ImageLevels[i]);
        }
        ButtonLock.gameObject.SetActive(false);
        // Start stays visible until the phase is fully passed.
        ButtonStart.gameObject.SetActive(!isPass);
    }

    public void SetPhaseID(int phaseID) {
        _PhaseID = phaseID;
        _LevelIDs = GameSlash.Logic.GameLevelPhase.GetPhaseByID(phaseID);
        _DRPhases = GameSlash.GameEntry.DataTable.GetDataTable<GameSlash.DRPhaseUnlock>().GetDataRow(phaseID);

        _RefreshUI();
    }

    public void OnButtonLevelClick(int index) {
        // index is used directly as a position in _LevelIDs; the ad is requested before the
        // loading event fires and before the select entry is recorded.
        GameSlash.Logic.GameAD.PlayAD(GameSlash.Logic.GameAD.ADType.StageSelectLevel, _PhaseID, -1);

        GameSlash.GameEntry.Event.Fire(this, new GameSlash.GameToLoadingEvent(_LevelIDs[index], true));
        GameSlash.Logic.GameCommon.EnterLevel(_LevelIDs[index], GameSlash.Logic.GameCommon.EnterMethod.select);
    }

    public void OnButtonStartClick() {
        // Picks the ad type: OpenNewStage when the stage is new, RetryStage otherwise. The
        // loading event's stageEnter is false here but true for a single-level pick.
        GameSlash.Logic.GameAD.ADType type = GameSlash.Logic.GameLevelPhase.IsNewPhase(_PhaseID)
            ? GameSlash.Logic.GameAD.ADType.OpenNewStage : GameSlash.Logic.GameAD.ADType.RetryStage;
        GameSlash.Logic.GameAD.PlayAD(type, _PhaseID, -1);

        GameSlash.GameEntry.Event.Fire(this, new GameSlash.GameToLoadingEvent(_LevelIDs[0], false));
        GameSlash.Logic.GameCommon.EnterLevel(_LevelIDs[0], GameSlash.Logic.GameCommon.EnterMethod.convention);
    }
}
