/*
 * Shows the end-of-level extra gold reward and lets the player raise it with reward videos before
 * claiming it. On open the form reads the current level's table row, starts the reward at the
 * Double step and listens for ad results. Each successful level-extra-gold ad moves
 * extraRewardState up, and SetExtraGold recomputes the gold as ExtraReward times a power of two,
 * then refreshes text, particles and buttons. Claiming credits the gold, fires a claim event and
 * closes the window. OnClose unsubscribes and destroys the loaded coin particle.
 */
using DG.Tweening;
using Game;
using GameFramework.Event;
using GameSlash;
using GameSlash.Utility;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs the reward form's UI name with the battle-message window format.
/// </summary>
public class BattleVideoRewardUIContext : SlashUIFramework.UIContext
{
    public BattleVideoRewardUIContext() : base(GameSlash.UINameConst.BattleVideoRewardUI, SlashUIFramework.UIContext.UIFormat.Battle_Message)
    {

    }
}

public class BattleVideoRewardUI : Game.GameFramework.Extensions.UI.UGuiFormLogic
{
    [SerializeField]
    private TextMeshProUGUI mInfoText;
    [SerializeField]
    private TextMeshProUGUI mNumText;
    [SerializeField]
    private Button mVideoButton;
    [SerializeField]
    private Button mConfirmTxtButton;
    [SerializeField]
    private Button mConfirmButton;
    [SerializeField]
    private GameObject mRewardParticleObj;

    /// <summary>
    /// Current multiplier step. Its integer value is the exponent in SetExtraGold's gold formula.
    /// In this form it only moves forward: it is set to Double on open, then raised by ad events.
    /// </summary>
    private ExtraRewardState extraRewardState;
    private DRLevels level;
    /// <summary>
    /// Amount on display. OnGetButtonOnClick credits this amount minus one base ExtraReward.
    /// </summary>
    private int goldNum;
    /// <summary>
    /// Coin particle instance. It is loaded on first need, reused by toggling it on and off, and
    /// destroyed in OnClose.
    /// </summary>
    private GameObject goldParticleObj;

    protected internal override void OnOpen(object userData) {
        base.OnOpen(userData);
        // The input mask is lifted 0.5 s after opening. OnClose lifts it as well, so it is also
        // released if the form closes sooner.
        StartCoroutine(WaitAimationComplete());
        var levelID = GameSlash.Logic.Statistics.instance.LevelData.id;
        level = GameEntry.DataTable.GetDataTable<GameSlash.DRLevels>().GetDataRow(levelID);
        goldNum = 0;
        // Because the form starts at Double, the first successful ad goes straight to Max;
        // OnADEvent returns to Double only from None.
        extraRewardState = ExtraRewardState.Double;
        SetExtraGold();
        // Stays subscribed until OnClose. Ad results reach OnADEvent asynchronously, after
        // PlayVideo.
        GameEntry.Event.Subscribe(AdEventArgs.EventId, OnADEvent);
    }

    private IEnumerator WaitAimationComplete() {
        yield return new WaitForSeconds(0.5f);
        QuitMaskHandler();
    }

    protected internal override void OnClose(object userData) {
        base.OnClose(userData);
        if(goldParticleObj != null) {
            GameObject.Destroy(goldParticleObj);
            goldParticleObj = null;
        }
        QuitMaskHandler();
        GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnADEvent);
    }

    private void SetButtonActive() {
        if(extraRewardState == ExtraRewardState.Max) {
            mVideoButton.gameObject.SetActive(false);
            mConfirmTxtButton.gameObject.SetActive(false);
            mConfirmButton.gameObject.SetActive(true);
        } else {
            mVideoButton.gameObject.SetActive(true);
            mConfirmTxtButton.gameObject.SetActive(true);
            mConfirmButton.gameObject.SetActive(false);
        }
    }

    private void SetExtraGold() {
        // Relies on enum ordering: the info text shows for any state above None.
        mInfoText.gameObject.SetActive(extraRewardState > ExtraRewardState.None);
        // The particle is hidden first, so the Double and Max cases show it again through
        // ShowGoldParticle, and None leaves it hidden.
        if(goldParticleObj != null) {
            goldParticleObj.SetActive(false);
        }

        switch(extraRewardState) {
            case ExtraRewardState.None:
                ShowParticleObj(false);
                break;
            case ExtraRewardState.Double:
                GameEntry.LocalizeComponent.SetLocalizeTerm(mInfoText.gameObject, "LevelEnd_Rewardx2");
                DoRestartById("scale_in");
                ShowParticleObj(false);
                ShowGoldParticle();
                break;
            case ExtraRewardState.Max:
                GameEntry.LocalizeComponent.SetLocalizeTerm(mInfoText.gameObject, "LevelEnd_Rewardx4");
                DoRestartById("scale_in");
                ShowParticleObj(true);
                ShowGoldParticle();
                GameSoundManager.Instance.PlayUISound("Effect_UI_RewardParticle", false);
                break;
        }

        // Each step doubles the reward. For example, with ExtraReward 50 and a state whose integer
        // value is 2, Math.Pow(2, 2) = 4, so goldNum = 200.
        goldNum = level.ExtraReward * (int)Math.Pow(2, (int)extraRewardState);
        mNumText.text = goldNum.ToString();
        SetButtonActive();
    }

    public void ShowGoldParticle() {
        if(goldParticleObj == null) {
            // The load is asynchronous. The object exists only once LoadRewardParticelSuccess
            // runs, not when this call returns.
            GameEntry.Resource.LoadAsset(Asset.GetUIItemsAsset("OpenRewardParticle_Coin"), new GameFramework.Resource.LoadAssetCallbacks(LoadRewardParticelSuccess));
            
        } else {
            goldParticleObj.SetActive(true);
        }
    }

    private void LoadRewardParticelSuccess(string assetName, object asset, float duration, object userData) {
        // Parented under the form's transform. OnClose destroys it.
        goldParticleObj = GameObject.Instantiate(asset as GameObject, transform);
    }

    private void ShowParticleObj(bool active) {
        mRewardParticleObj.SetActive(active);
    }

    private void OnADEvent(object sender, GameFramework.Event.GameEventArgs e) {
        var args = e as AdEventArgs;
        // Ignores failed ads and ads of any other type, so only a successful level-extra-gold
        // video raises the reward.
        if(!args.isSuccess || args.type != GameSlash.Logic.Ad.AD_Type.Game_LevelExtraGold)
            return;
        if(extraRewardState == ExtraRewardState.None) {
            extraRewardState = ExtraRewardState.Double;
        } else {
            extraRewardState = ExtraRewardState.Max;
        }

        SetExtraGold();
    }

    /// <summary>
    /// This only starts the ad. The reward change happens later in OnADEvent, when a matching
    /// AdEventArgs arrives.
    /// </summary>
    private void PlayVideo() {
        if(GameEntry.Sdk.IsRewardVideoReady()) {
            GameEntry.Sdk.ShowRewardAD();
            
        } else {
            SlashUIFramework.TipWindowManager.Instance.ShowTip(new GameSlash.TipUIContext(), "Tips_VideoUnready");
        }
    }

    private void CloseSelf() {
        SlashUIFramework.BattleWindowManager.Instance.CloseMessageBox(this);
    }

    public void OnVideoButtonClick() {
        PlayVideo();
    }

    public void OnGetButtonOnClick() {
        // One base ExtraReward is taken off the shown amount before crediting. For example, 200
        // shown with ExtraReward 50 credits 150.
        goldNum -= level.ExtraReward;
        GameSlash.Logic.Common.UpdateGold(goldNum);
        // Fired before CloseSelf, so listeners receive it while the form is still open.
        GameEntry.Event.Fire(this,new GameBattleVideoRewardEventArgs());
        CloseSelf();
    }
}
