/*
 * Displays one slice effect in a selection list and reports clicks on it. Init can be called again
 * on the same item. It loads the effect's row and texts only when the id changes, refreshes the
 * background colour, and derives a lock, unlock or selected state from the player's total stars
 * and the current effect. The visible markers change only when that state differs from the last
 * one.
 */
using System.Linq;
using static GameSlash.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SliceEffectItem : MonoBehaviour
{
    [SerializeField]
    private Image mBackImage;
    [SerializeField]
    private Image mIconImage;
    [SerializeField]
    private TextMeshProUGUI mNameText;
    [SerializeField]
    private TextMeshProUGUI mInfoText;

    [SerializeField]
    private GameObject mSelectedObj;
    [SerializeField]
    private GameObject mSelectObj;
    [SerializeField]
    private GameObject mLockObj;

    private EffectState state;
    private int sliceId;
    private GameSlash.DRSliceEffect sliceEffect;

    private OnSliceEffectClick onSliceEffectClick;
    public delegate void OnSliceEffectClick(int id);

    public void Init(int id, OnSliceEffectClick _sliceEffectClick)
    {
        onSliceEffectClick = _sliceEffectClick;

        // sliceId starts at 0, so the first Init with a non-zero id always loads the row.
        if (sliceId != id)
        {
            sliceId = id;
            sliceEffect = GameSlash.GameEntry.DataTable.GetDataTable<GameSlash.DRSliceEffect>().GetDataRow(sliceId);
            ShowText();
            ShowIcon();

            // For effect 1, the StarToUnlock1 term replaces the description that ShowText set.
            if (sliceId == 1)
                GameSlash.GameEntry.LocalizeComponent.SetLocalizeTerm(mInfoText.gameObject, "StarToUnlock1");
        }

        // The colour is written only when it differs from the current button colour.
        if (mBackImage.color != GameSlash.Logic.GameLevelPhase.CurrentButtonBKColor())
            mBackImage.color = GameSlash.Logic.GameLevelPhase.CurrentButtonBKColor();

        EffectState newState = EffectState.None;
        // Total stars are the sum of maxStarCount over every stored level.
        int currentStar = GameSlash.Logic.Data.Levels.Values.ToArray().Sum(level => level.maxStarCount);
        // An effect needing 30 stars with 25 earned is locked; with exactly 30 earned it unlocks.
        if (sliceEffect.UnlockStars > currentStar)
        {
            newState = EffectState.Lock;
        }
        else
        {
            newState = EffectState.Unlock;

            if (sliceEffect.Id == GameSliceEffect.CurrentSliceEffect)
            {
                newState = EffectState.Selected;
            }
        }
        // state starts as None and newState is never None, so the first Init always applies a
        // state.
        if (state != newState)
        {
            state = newState;
            ShowState();
        }
    }

    void ShowState()
    {
        switch (state)
        {
            case EffectState.Lock:
                {
                    SetLockState();
                    break;
                }
            case EffectState.Unlock:
                {
                    SetUnlockState();
                    break;
                }
            case EffectState.Selected:
                {
                    SetSelectedState();
                    break;
                }
        }
    }

    private void SetLockState()
    {
        mSelectObj.SetActive(false);
        mSelectedObj.SetActive(false);
        mLockObj.SetActive(true);
    }

    private void SetUnlockState()
    {
        mSelectObj.SetActive(true);
        mLockObj.SetActive(false);
        mSelectedObj.SetActive(false);
    }

    private void SetSelectedState()
    {
        mSelectObj.SetActive(false);
        mLockObj.SetActive(false);
        mSelectedObj.SetActive(true);
    }

    private void ShowText()
    {
        GameSlash.GameEntry.LocalizeComponent.SetLocalizeTerm(mNameText.gameObject, sliceEffect.Name);
        GameSlash.GameEntry.LocalizeComponent.SetLocalizeTerm(mInfoText.gameObject, sliceEffect.Description);
        // The STAR parameter puts the unlock star count into the description text.
        GameSlash.GameEntry.LocalizeComponent.SetParam(mInfoText, "STAR", sliceEffect.UnlockStars.ToString());
    }

    private void ShowIcon()
    {
        mIconImage.sprite = GameSlash.GameAtalasResource.Instance.GetSprite("CommonUI", sliceEffect.Icon);
    }

    public void OnSelectButtonClick()
    {
        // Locked items ignore clicks; unlocked and selected items both pass their id to the
        // callback.
        if (state == EffectState.Lock)
            return;

        if (onSliceEffectClick != null)
            onSliceEffectClick(sliceId);
    }

    enum EffectState
    {
        None,
        Lock,
        Unlock,
        Selected,
    }
}
