/*
 * Drives the battle tutorial overlay from game events. A create event first resets every overlay
 * part. It then cuts a highlight hole through a mask node, opens a free item purchase box, or just
 * shows a hint text, and in most cases ends by playing the shared tutorial tween. Text and hand
 * positions are worked out in screen pixels, with configured offsets multiplied by the ratio of
 * screen width to the canvas reference width. Hide events clear the text, done events reset
 * everything, and button clicks go back out as tutorial click events. Subscriptions made in Start
 * are released in OnDestroy.
 */
using DG.Tweening;
using GameFramework.Event;
using I2.Loc;
using static GameSlash.Logic;
using SlashUIFramework;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameSlash;

public class BattleUITutorialController : MonoBehaviour
{
    public GameObject UITutorialMask ;
    public GameObject UITutorialFullMask;
    public GameObject UITutorialFullImage;
    public GameObject UITutorialBlackImage;
    public GameObject UITutorialText;
    /// <summary>
    /// Text position re-captured on every reset; text placement always keeps this X and borrows
    /// only the target's Y.
    /// </summary>
    private Vector2 UITutorialTextPos;
    public GameObject UITutorialImage;
    public GameObject UITutorialNode1;
    public GameObject UITutorialNode2;

    /// <summary>
    /// Screen pixels per reference-canvas unit, e.g. a 1080 px wide screen over a 720 reference
    /// width gives 1.5; every configured text and hand offset is multiplied by it.
    /// </summary>
    private float scaleRatio;

    void Start()
    {
        GameSlash.GameEntry.Event.Subscribe(TutorialCreateEventArgs.EventId, OnTutorialEvent);
        GameSlash.GameEntry.Event.Subscribe(TutorialTextEventArgs.EventId, OnTutorialTextEvent);
        GameSlash.GameEntry.Event.Subscribe(TutorialDoneEventArgs.EventId, TutorialDoneEvent);
        
        // The canvas is found by object name, so an object named UIForm carrying a CanvasScaler
        // must exist when Start runs.
        Canvas myCanvas = GameObject.Find("UIForm").GetComponent<Canvas>();
        CanvasScaler scaler = myCanvas.GetComponent<CanvasScaler>();
        scaleRatio = Screen.width / scaler.referenceResolution.x;

        // Hides the overlay and records the text's starting position before any tutorial event can
        // arrive.
        ResetTutorial();

    }

    void OnDestroy()
    {
        GameSlash.GameEntry.Event.Unsubscribe(TutorialCreateEventArgs.EventId, OnTutorialEvent);
        GameSlash.GameEntry.Event.Unsubscribe(TutorialTextEventArgs.EventId, OnTutorialTextEvent);
        GameSlash.GameEntry.Event.Unsubscribe(TutorialDoneEventArgs.EventId, TutorialDoneEvent);
    }

    public void OnButtonClick()
    {
        GameSlash.GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICK));
    }

    /// <summary>
    /// Deactivates every overlay object except the hand image UITutorialImage, and re-reads the
    /// text's current position so later placement starts from wherever the text object sits at this
    /// moment.
    /// </summary>
    void ResetTutorial()
    {
        UITutorialMask.SetActive(false);
        UITutorialFullMask.SetActive(false);
        UITutorialFullImage.SetActive(false);
        UITutorialBlackImage.SetActive(false);
        UITutorialText.SetActive(false);
        UITutorialTextPos = UITutorialText.transform.position;
        UITutorialNode1.SetActive(false);
        UITutorialNode2.SetActive(false);
    }

    void OnTutorialEvent(object sender, GameEventArgs e)
    {
        TutorialCreateEventArgs ne = (TutorialCreateEventArgs)e;
        if (ne == null)
        {
            return;
        }

        ResetTutorial();

        TutorialInfo Info = ne.Info;

        // Mask tutorials read the show, type and node params; node names a child of this object
        // whose optional UITutorial component receives the info before anything else happens.
        if (Info.type == TutorialType.UIMASK || Info.type == TutorialType.UIFULLMASK)
        {

            //空值：show type node （target targetnode) worldx worldy
                
            
            int tShow = Info.GetIntParam("show");
            int tType = Info.GetIntParam("type");
            string tNode = Info.GetStringParam("node");

            GameObject node = transform.Find(tNode).gameObject;
            UITutorial tutorial = node.GetComponent<UITutorial>();
            if (tutorial != null)
            {
                tutorial.Info = Info;
            }

            // show must be exactly 1 to display the node; any other value hides it, removes the
            // hole through OnMaskRectHide when the component exists, reports HIDEMASK and returns
            // without playing the animation.
            if (tShow == 1 )
            {
                node.SetActive(true);
            }
            else
            {
                node.SetActive(false);
                if(tutorial != null)
                    tutorial.OnMaskRectHide();
                GameSlash.GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.HIDEMASK));
                return;
            }

            // Type 1 places text at its saved position with no hole or hand, and returns after its
            // own animation call, so the call at the end of the method is skipped.
            if (tType == 1)//中心点
            {
                ShowTutorialText(Info, UITutorialTextPos);
                DoPlay("TutorialAnimation");
                return;
            }
            else if (tType == 2)//指定世界中心
            {
                // Type 2 cuts a rectangular hole around a named child's RectTransform and anchors
                // the hand and text to that child's position.
                string targetNodeName = Info.GetStringParam("targetNode");
                GameObject target = transform.Find(targetNodeName).gameObject;
                RectTransform rt = target.GetComponent<RectTransform>();
                tutorial.OnMaskRectShow(rt);

                UpdateTutorial(Info, rt.position);
            }
            else if (tType == 3) //世界坐标
            {
                float tWorldX = Info.GetFloatParam("worldx");
                float tWorldY = Info.GetFloatParam("worldy");

                // Type 3 projects the world point through the main camera into screen pixels, cuts
                // a round hole there and anchors the hand and text to it; type values other than 1
                // to 3 get only the final animation.
                Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector2(tWorldX, tWorldY));
                tutorial.OnMaskRectShow(pos);

                UpdateTutorial(Info, pos);
            }
        }
        else if(Info.type == TutorialType.SHOWBUYITEM)
        {
            DRItems tItems = Items.GetDrItems(Info.GetIntParam("itemID"));

            // Opens the tutorial buy box, passing the item row looked up by the itemID param as
            // its data.
            BattleWindowManager.Instance.ShowMessageBox(new TutorialItemBuyUIContext() , tItems);
        }
        else
        {
            ShowTutorialText(Info, UITutorialTextPos);
        }
        
        // Reached after types 2 and 3, the item box branch and the plain text branch.
        DoPlay("TutorialAnimation");
    }

    void OnTutorialTextEvent(object sender, GameEventArgs e)
    {
        TutorialTextEventArgs ne = (TutorialTextEventArgs) e;
        if (ne == null)
        {
            return;
        }

        TutorialInfo Info = ne.Info;

        // Only hide requests act here; a show request leaves the text as it is.
        bool isShow = ne.IsShow();
        if (!isShow)
        {
            UITutorialText.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Used when there is no target: the text appears only if a text param exists, fades in, and
    /// sits at the saved X and the given Y plus offsets that are never flipped.
    /// </summary>
    void ShowTutorialText(TutorialInfo Info, Vector2 tPosition)
    {
        if (!Info.HasParam("text"))
            return;

        UITutorialText.SetActive(true);
        TextMeshProUGUI myText = UITutorialText.GetComponentInChildren<TextMeshProUGUI>();

        // 默认颜色
        Color myColor;
        if (Info.HasParam("textColor"))
        {
            ColorUtility.TryParseHtmlString(Info.GetStringParam("textColor"), out myColor);
            myText.color = myColor;
        }
        else
        {
            ColorUtility.TryParseHtmlString("#373737FF", out myColor);
            myText.color = myColor;
        }
        PlayColor(myText, myColor);

        myText.text = LocalizationManager.GetTranslation(Info.GetStringParam("text"), false);
        // 修正重复TAG时, 可能出现的左右位置不对称
        myText.alignment = TextAlignmentOptions.Center;
        
        
        if (Info.HasParam("textOffsetX") && Info.HasParam("textOffsetY"))
        {
            // X is anchored to the saved text position and only Y follows the target; offsets are
            // scaled by scaleRatio.
            myText.transform.position =
                new Vector2(UITutorialTextPos.x, tPosition.y) + new Vector2(Info.GetFloatParam("textOffsetX") * scaleRatio,
                    Info.GetFloatParam("textOffsetY") * scaleRatio);
        }
        else
        {
            myText.transform.position = new Vector2(UITutorialTextPos.x, tPosition.y);
        }
    }

    /// <summary>
    /// The hand image appears only when showHands is present and true; rotation defaults to 0
    /// degrees about the screen-facing axis. Example: handsOffset (20, -40) at scaleRatio 1.5 puts
    /// the hand at target + (30, -60).
    /// </summary>
    void UpdateTutorial(TutorialInfo info, Vector2 rtPosition)
    {
        if (info.HasParam("showHands") && info.GetBoolParam("showHands"))
        {
            UITutorialImage.SetActive(true);
            if (info.HasParam("handsRotation"))
            {
                UITutorialImage.transform.localRotation = Quaternion.AngleAxis(info.GetFloatParam("handsRotation"), Vector3.forward);
            }
            else
            {
                UITutorialImage.transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            }
            if (info.HasParam("handsOffsetX") && info.HasParam("handsOffsetY"))
            {
                // Both parts of the offset are scaled by scaleRatio once, as the text offsets are.
                var offset = new Vector2(info.GetFloatParam("handsOffsetX"), info.GetFloatParam("handsOffsetY")) * scaleRatio;
                UITutorialImage.transform.position = rtPosition + offset;
            }
            else
            {
                UITutorialImage.transform.position = rtPosition;
            }
        }
        else
        {
            UITutorialImage.SetActive(false);
        }
        ShowTutorialTextNode(info, rtPosition);
    }

    void ShowTutorialTextNode(TutorialInfo info, Vector2 rtPosition)
    {

        if (!info.HasParam("text"))
            return;

        UITutorialText.SetActive(true);
        TextMeshProUGUI myText = UITutorialText.GetComponentInChildren<TextMeshProUGUI>();
        myText.text = LocalizationManager.GetTranslation(info.GetStringParam("text"), false);
        
        // 默认颜色
        Color myColor;
        if (info.HasParam("textColor"))
        {
            ColorUtility.TryParseHtmlString(info.GetStringParam("textColor"), out myColor);
            myText.color = myColor;
        }
        else
        {
            ColorUtility.TryParseHtmlString("#373737FF", out myColor);
            myText.color = myColor;
        }
        PlayColor(myText, myColor);
        
        // 根据传入进行左右移动，暂时不需要副作用, 不满足可在此调整
        myText.alignment = TextAlignmentOptions.Center;


        // The scaled Y offset is flipped when the target lies above the saved text position.
        // Example: textOffsetY 100 at scaleRatio 1.5 gives 150; a target at y 800 above a saved y
        // of 500 flips it to -150, putting the text at y 650, while a target below keeps +150.
        if (info.HasParam("textOffsetX") && info.HasParam("textOffsetY"))
        {
            float offsetY = info.GetFloatParam("textOffsetY") * scaleRatio;
            if (rtPosition.y > UITutorialTextPos.y)
            {
                offsetY *= -1;
            }
            myText.transform.position = new Vector2(UITutorialTextPos.x, rtPosition.y) + new Vector2(info.GetFloatParam("textOffsetX") * scaleRatio, offsetY);
        }
        else
        {
            myText.transform.position = new Vector2(UITutorialTextPos.x, rtPosition.y);
        }
    }

    /// <summary>
    /// Starts the text fully transparent and tweens it to the target color over half a second;
    /// SetUpdate(true) runs the tween on unscaled time, so it still plays while the game is paused.
    /// </summary>
    void PlayColor(TextMeshProUGUI text ,Color targetColor)
    {
        Color finalColor = targetColor;
        targetColor.a = 0;
        text.color = targetColor;
        text.DOColor(finalColor,0.5f).SetUpdate(true).SetAutoKill();

    }

    void TutorialDoneEvent(object sender, GameEventArgs e)
    {
        ResetTutorial();
    }
    /// <summary>
    /// Plays every DOTweenAnimation with this id anywhere under this object, inactive children
    /// included.
    /// </summary>
    protected void DoPlay(string id)
    {
        DOTweenAnimation[] tweenAnimations = GetComponentsInChildren<DOTweenAnimation>(true);
        foreach (var tweenAnimation in tweenAnimations)
        {
            tweenAnimation.DOPlayById(id);
        }
    }
}
