using UnityGameFramework.Runtime;
using GameSlash;
using UnityEngine;
using Utility = GameSlash.Utility;

/// <summary>
/// Blocks input with one shared mask form. The form is opened on the first ShowMask and afterwards
/// only toggled through its CanvasGroup.
/// </summary>
public class MaskUIController
{
    private MaskUIController()
    {
        GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId,OnOpenSuccess);
    }

    public bool IsHold { get; private set; }

    /// <summary>
    /// Created when the class is first touched, which subscribes to GameEntry.Event at that moment.
    /// </summary>
    public static MaskUIController Instance = new MaskUIController();
    private static MaskUIController instance = null;
    private UIForm mMaskForm;
    private int SerialId =  -1;
    private CanvasGroup maskCanvasGroup;
    private bool mOpening;

    private bool HasMask() => mMaskForm != null;

    private void OnOpenSuccess(object sender,GameFramework.Event.GameEventArgs e)
    {
        OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
        // Ignores every form opened without this controller as user data.
        if (ne.UserData != this)
        {
            return;
        }

        mOpening = false;
        SerialId = ne.UIForm.SerialId;
        mMaskForm = ne.UIForm;
        maskCanvasGroup = mMaskForm.gameObject.GetOrAddComponent<CanvasGroup>();
        // A CloseMask made while the form was opening leaves it open but not blocking.
        maskCanvasGroup.blocksRaycasts = IsHold;
    }

    public void ShowMask()
    {
        IsHold = true;
        if (!HasMask())
        { 
            // Opening is asynchronous. mMaskForm is set only in OnOpenSuccess, and a call made
            // while it opens opens no second form.
            if (!mOpening)
                GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(UINameConst.MaskUI), "msg",this);
            mOpening = true;
        }
        else
        {
            maskCanvasGroup.blocksRaycasts = true;
        }

    }

    public void CloseMask()
    {
        // While the mask form is not open (or still opening), only the hold is released.
        IsHold = false;
        if (GameEntry.UI.HasUIForm(SerialId)&&mMaskForm != null)
        {
            maskCanvasGroup.blocksRaycasts = false;
        }
    }
}
