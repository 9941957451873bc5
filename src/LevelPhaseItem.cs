/*
 * Renders one phase entry in a SuperScrollView loop list. InitPhase reads whether the phase is
 * unlocked, shows either the header or the lock content, resizes itself to that content's height
 * and tells the parent list its size changed. Unlocked phases show earned versus total stars on
 * text and a slider. The reward button's shake and visibility follow two flags, full stars and
 * whether the reward was already taken, and are refreshed on init and on every OpenPhase event.
 * The event is subscribed in Awake and unsubscribed in OnDestroy.
 */
using System;
using TMPro;
using UnityEngine;
using SlashUIFramework;
using UnityEngine.UI;
using GameFramework.Event;
using GameSlash;
using SuperScrollView;

public class LevelPhaseItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI phaseText;

    [SerializeField] private TextMeshProUGUI starText;

    [SerializeField] private GameObject mLockContent;
    [SerializeField] private GameObject mHeadContent;
    [SerializeField] private Button RewardBtn;
    [SerializeField] private GameObject RewardOpenBtnObj;
    private bool unlocked;
    private bool isFullStar;

    private RectTransform mRectTransform;
    private Slider mStarSlider;

    private PhaseLockUI lockUI;
    private int phase;

    /// <summary>
    /// Design heights of the two contents, used to size this item in the list.
    /// </summary>
    private float headContentHeight;
    private float lockContentHeight;

    private void Awake()
    {
        mRectTransform = gameObject.GetComponent<RectTransform>();
        mStarSlider = GetComponentInChildren<Slider>(true);
        lockUI = gameObject.GetComponentInChildren<PhaseLockUI>(true);
        GameEntry.Event.Subscribe(OpenPhaseEventArgs.EventId, OnRewardPhaseSuccess);
    }

    private void OnRewardPhaseSuccess(object sender, GameEventArgs e)
    {
        RefreshRewardState();
    }

    public void SetUnlockPhaseHandler(Action unlockPhaseAction)
    {
        lockUI.SetBuyClickHandler(unlockPhaseAction);
    }

    void OnDestroy()
    {
        GameEntry.Event.Unsubscribe(OpenPhaseEventArgs.EventId, OnRewardPhaseSuccess);
    }

    private void InitComponent()
    {
        // Read from sizeDelta on every InitPhase, so the contents' own sizes must not be changed
        // at runtime.
        headContentHeight = mHeadContent.GetComponent<RectTransform>().sizeDelta.y;
        lockContentHeight = mLockContent.GetComponent<RectTransform>().sizeDelta.y;
    }

    public void InitPhase(int id)
    {
        phase = id;
        InitComponent();
        unlocked = Logic.Level.IsUnlockPhase(id);
        mHeadContent.SetActive(unlocked);
        mLockContent.SetActive(!unlocked);

        // Requires a LoopListViewItem2 on this object; its parent list is notified after resizing.
        LoopListViewItem2 currentItem = this.gameObject.GetComponent<LoopListViewItem2>();


        if (unlocked)
        {
            var cur = Logic.Level.GetPhaseStar(phase);
            var total = Logic.Level.GetMaxPhaseStars(phase);
            // Full star means current stars have reached the phase maximum.
            isFullStar = cur >= total;

            GameEntry.LocalizeComponent.SetParam(phaseText, "STAGE", id.ToString());
            SetPhaseStar(cur, total);
            ShowContent();

            mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, headContentHeight);
        }
        else
        {
            mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lockContentHeight);
            lockUI.InitUI(id);
        }

        // Without this the list keeps the old height and items overlap or leave gaps.
        currentItem.ParentListView.OnItemSizeChanged(currentItem.ItemIndex);

        RefreshRewardState();
    }

    private void RefreshRewardState()
    {
        Animation animation = RewardBtn.GetComponent<Animation>();
        // Not full: shake stopped, rotation reset so no tilt remains, reward button shown still.
        if (!isFullStar)
        {
            animation.playAutomatically = false;
            animation.Stop("A_zhendong");
            animation.transform.localRotation = Quaternion.identity;
            ShowRewardButton(true);
            return;
        }

        // Full and not yet claimed: the button shakes in a loop to invite a claim.
        if (!Logic.Level.IsRewardPhase(phase) && isFullStar)
        {
            animation.playAutomatically = true;
            animation.wrapMode = WrapMode.Loop;
            animation.Play("A_zhendong");
            ShowRewardButton(true);
        }
        else
        {
            // Already claimed: shake stopped and the opened-reward object shown instead.
            animation.playAutomatically = false;
            animation.Stop();
            animation.transform.localRotation = Quaternion.identity;
            ShowRewardButton(false);
        }
    }

    private void ShowRewardButton(bool isReward)
    {
        RewardBtn.gameObject.SetActive(isReward);
        RewardOpenBtnObj.SetActive(!isReward);
    }

    private void ShowContent()
    {
        mHeadContent.SetActive(unlocked);
        mLockContent.SetActive(!unlocked);
    }

    private void SetPhaseStar(int earnedStars, int maxStars)
    {
        string format = "{0}/{1}";
        starText.text = string.Format(format, earnedStars, maxStars);
        // Example: 7 of 10 stars gives 0.7 on the slider.
        mStarSlider.value = earnedStars * 1f / maxStars;
    }

    public void OnRewardBtnClick()
    {
        DRPhaseUnlock dr = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(phase);
        // Same condition as the shake: a claimable reward opens the reward box, otherwise the
        // review box opens.
        if (isFullStar && !Logic.Level.IsRewardPhase(phase))
        {
            BaseWindowMananger.Instance.ShowMessageBox(new LevelRewardUIContext(), dr);
            RefreshRewardState();
        }
        else
        {
            BaseWindowMananger.Instance.ShowMessageBox(new RewardReviewUIContext(), dr);
        }
    }
}
