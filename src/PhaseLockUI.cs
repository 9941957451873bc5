/*
 * Fills the locked-phase panel with how many more stars a phase needs and its unlock price. It
 * then lays the description pieces out left to right and centres them. A click spends money to
 * unlock the phase and runs the callback set through SetBuyClickHandler.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using static GameSlash.Logic;

public class PhaseLockUI : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI mNumText;
    [SerializeField]
    TextMeshProUGUI mFirstDesText;
    [SerializeField]
    TextMeshProUGUI mEndDesText;
    [SerializeField]
    Image mImageIcon;
    [SerializeField]
    TextMeshProUGUI mTitleText;
    [SerializeField]
    TextMeshProUGUI mCostMoneyText;
    [SerializeField]
    Transform mDesTrans;
    [SerializeField]
    Button mBuyButton;
    int phase;
    System.Action showLevelAction;
    /// <summary>
    /// Gap in local units placed between each pair of laid-out pieces.
    /// </summary>
    float space = 5;

    public void SetBuyClickHandler(System.Action showPhaseLevelAction)
    {
        this.showLevelAction = showPhaseLevelAction;
    }

    public void InitUI(int phaseId)
    {
        this.phase = phaseId;
        GameSlash.DRPhaseUnlock row = GameSlash.GameEntry.DataTable.GetDataTable<GameSlash.DRPhaseUnlock>().GetDataRow(phaseId);
        // The phase's star requirement minus all stars earned so far.
        int needStar = row.Stars - GameSlash.Logic.Level.GetAllLevelStars();
        mNumText.text = needStar.ToString();
        // The RMB price is shown only when the I2 current language is "Chinese".
        string cost = LocalizationManager.CurrentLanguage == "Chinese" ? row.RmbPrice.ToString() : row.Price.ToString();
        GameSlash.GameEntry.LocalizeComponent.SetParam(mTitleText, "STAGE", phaseId.ToString());
        GameSlash.GameEntry.LocalizeComponent.SetParam(mCostMoneyText, "Money", cost);
        // Layout example: a first text of width 100, a number of 20 and an end text of 80 put the
        // number at x 105, the icon at 130 and the end text at 178, for a total width of 258.
        float firstTextWidth = mFirstDesText.preferredWidth;
        float numTextWidth = mNumText.preferredWidth;
        float iconWidth = 43;
        float endTextWidth = mEndDesText.preferredWidth;
        float width = firstTextWidth;
        float height = mFirstDesText.GetComponent<RectTransform>().sizeDelta.y;
        mFirstDesText.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        width += space;
        mNumText.transform.localPosition = new Vector3(width, mNumText.transform.localPosition.y, 0);
        mNumText.GetComponent<RectTransform>().sizeDelta = new Vector2(numTextWidth, height);
        width = width + numTextWidth + space;
        mImageIcon.transform.localPosition = new Vector3(width,0,0);
        mImageIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(iconWidth, height);
        width = width + iconWidth + space;
        mEndDesText.transform.localPosition = new Vector3(width,0,0);
        mEndDesText.GetComponent<RectTransform>().sizeDelta = new Vector2(endTextWidth, height);
        width = width + endTextWidth;

        float halfWidth = width * 0.5f;
        // Shifting the container left by half the total width, for example -129 for 258, centres
        // the row.
        mDesTrans.localPosition = new Vector3(-halfWidth, mDesTrans.localPosition.y, 0);
    }

    void OnUnlockPhaseClick()
    {
        GameSlash.Logic.Level.MoneyUnlockPhase(phase);
        // The callback is optional; the unlock happens even without it.
        if(showLevelAction != null)
        {
            showLevelAction();
        }
    }
}
