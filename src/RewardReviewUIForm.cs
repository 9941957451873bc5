/*
 * Shows a phase's reward as a message box placed near the pointer: either gold or an item icon,
 * plus the amount, both taken from a DRPhaseUnlock row.
 */
using GameSlash;
using static GameSlash.GameData;
using SlashUIFramework;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using Game.GameFramework.Extensions.UI;

public class RewardReviewUIForm : UGuiFormLogic
{

    [SerializeField]
    private Button mCloseButton;

    [SerializeField]
    private TextMeshProUGUI mNumText;

    [SerializeField]
    private Transform mContentTrans;

    [SerializeField]
    private Image mGoldImage;
    [SerializeField]
    private Image mItemImage;
    string iconName = string.Empty;
    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        // Registered in OnInit, so the listener is added once rather than on every open.
        mCloseButton.onClick.AddListener(OnCloseButtonClick);
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        SetRewardPosition();
        BoxWindowData data = (BoxWindowData)userData;
        // UserData must be a BoxWindowData carrying a DRPhaseUnlock whose Reward holds the reward
        // ID first and the count second.
        DRPhaseUnlock unlockInfo = (DRPhaseUnlock)data.UserData;
        int rewardID = unlockInfo.Reward[0];
        int getNum = unlockInfo.Reward[1];
        // ID 0 means gold; any other ID is looked up in DRItems for its bottom icon in the
        // LoginItem atlas.
        if(rewardID == 0)
        {
            mGoldImage.gameObject.SetActive(true);
            mItemImage.gameObject.SetActive(false);
        }
        else
        {
            mGoldImage.gameObject.SetActive(false);
            mItemImage.gameObject.SetActive(true);
            DRItems item = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(rewardID);
            iconName = item.IconInBottom;
            mItemImage.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", iconName);
        }
        mNumText.text = getNum.ToString();

        DoPlay("in");
    }

    void SetRewardPosition()
    {
        Vector3 screenPointWorldPos;
        Canvas canvas = transform.GetComponent<Canvas>();
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out screenPointWorldPos);
        // Subtracting (78, -65) moves the point 78 units left and 65 up in world space.
        screenPointWorldPos -= new Vector3(78,-65, 0);
        mContentTrans.position = screenPointWorldPos;

        Vector3 local = mContentTrans.localPosition;
        // Only the vertical position follows the pointer; local x is fixed at 270.
        mContentTrans.localPosition = new Vector3(270, local.y, 0);
    }

    void OnCloseButtonClick()
    {
        BaseWindowMananger.Instance.CloseMessageBox(this);
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        RewindAnimation();
    }
}
