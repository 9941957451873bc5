/*
 * Full-screen tutorial mask that cuts a circular or rectangular hole in its image material and
 * lets input reach the UI below only through that hole. Showing a hole fires UIPause and hiding it
 * fires UIResume. Both also update the material flags and the screen-space rectangle that
 * IsRaycastLocationValid tests. A click inside the hole, or on the full mask, hides it,
 * deactivates the object and reports CLICKFULLMASK.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GameFramework.Event;
using I2.Loc;

public class UITutorial : MonoBehaviour, ICanvasRaycastFilter
{

    /// <summary>
    /// Screen width over canvas reference width; turns configured sizes and RectTransform sizes
    /// into screen pixels.
    /// </summary>
    private float scaleRatio;
    public TutorialInfo Info
    {
        get;
        set;
     }

    //被挖空的目标矩形区域的位置和宽高
    private Rect _MaskRect;

    //被挖空的目标矩形
    public RectTransform rect;

    /// <summary>
    /// Screen-pixel shift added to the rectangular hole's corners.
    /// </summary>
    public Vector2 offset = Vector2.zero;
    
    Material GetMaterial
    {
        get
        {
            return GetComponent<UnityEngine.UI.Image>().material;
        }
    }

    private void Awake()
    {
        GetMaterial.SetVector("_MaskCull", Vector4.zero);
        GetMaterial.SetFloat("_bNeedSet", 0);
        _MaskRect = Rect.zero;
        
        Canvas myCanvas = GameObject.Find("UIForm").GetComponent<Canvas>();
        UnityEngine.UI.CanvasScaler scaler = myCanvas.GetComponent<UnityEngine.UI.CanvasScaler>();
        scaleRatio = Screen.width / scaler.referenceResolution.x;
    }
    
    /// <summary>
    /// Re-cuts the rectangular hole around a preassigned target each time the mask is enabled.
    /// </summary>
    private void OnEnable()
    {
        if (rect != null)
        {
            OnMaskRectShow(rect);
        }
    }

    // 圆形
    public void OnMaskRectShow(Vector2 position)
    {
       

        GameSlash.GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIPause));
         
        // Width 100 at scaleRatio 1.5 gives 150: the shader gets the center and a radius of 75,
        // while the hit rectangle is 150 by the scaled height, centered on the point.
        float tWidth = Info.GetFloatParam("width") * scaleRatio;
        float tHeight = Info.GetFloatParam("height") * scaleRatio;

        float cx = position.x;
        float cy = position.y;
            
        Vector4 rectvector = new Vector4(cx, cy,tWidth /2, 0);
        _MaskRect = new Rect(cx-tWidth /2, cy - tHeight /2, tWidth, tHeight);
        
        GetMaterial.SetFloat("_bNeedSet", 1);
        GetMaterial.SetFloat("_CircleMask",1);
        GetMaterial.SetFloat("_RectMask",0);
        GetMaterial.SetVector("_MaskCull",rectvector);
    }


    //矩形
    public void OnMaskRectShow(RectTransform rect)
    {

        GameSlash.GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIPause));
        
        Vector3 pivotPosition = rect.gameObject.transform.position;
        
        // Corners come from the pivot: size 200x80, pivot 0.5 and ratio 1.5 at (500, 300) give
        // corners (340, 230) and (660, 370), with a 10 px margin on each side.
        float cx1 = pivotPosition.x - (rect.sizeDelta.x* rect.pivot.x * scaleRatio) - 10 + offset.x;
        float cy1 = pivotPosition.y - (rect.sizeDelta.y* rect.pivot.y * scaleRatio) - 10 + offset.y;

        float cx2 = cx1 + rect.sizeDelta.x*  scaleRatio + 20;
        float cy2 = cy1 + rect.sizeDelta.y * scaleRatio + 20;
            
        float holeWidth = rect.sizeDelta.x*  scaleRatio + 20;
        float holeHeight = rect.sizeDelta.y * scaleRatio + 20;
            
        Vector4 rectvector = new Vector4(cx1, cy1,cx2, cy2);

        _MaskRect = new Rect(cx1 , cy1 , holeWidth , holeHeight);

        GetMaterial.SetFloat("_bNeedSet", 1);
        GetMaterial.SetFloat("_CircleMask",0);
        GetMaterial.SetFloat("_RectMask",1);
        GetMaterial.SetVector("_MaskCull",rectvector);
    }

    public void OnMaskRectHide()
    {

        GameSlash.GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIResume));

        GetMaterial.SetVector("_MaskCull", Vector4.zero);
        GetMaterial.SetFloat("_bNeedSet", 0);
        _MaskRect = Rect.zero;
    }

    //处理孔洞区域不能点击的问题
    public void OnClick()
    {
        OnMaskRectHide();
        this.gameObject.SetActive(false);
        GameSlash.GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKFULLMASK));
    }

    public void OnRectClick(BaseEventData eventData)
    {
        // Acts only when the pointer lies inside the hole; clicks elsewhere on the mask do
        // nothing.
        if (_MaskRect.Contains(eventData.currentInputModule.input.mousePosition))
        {
            OnMaskRectHide();
            this.gameObject.SetActive(false);
            GameSlash.GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKFULLMASK));
        }
    }

    /* 复写ICanvasRaycastFilter的IsRaycastLocationValid方法，如果鼠标在屏幕挖空位置，
     那么max的3D射线应该穿过这个CANVAS，而不产生交互。 */
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        
        // An intercept param makes the mask block everywhere, hole included; otherwise raycasts
        // inside the hole return false and pass through to the UI beneath.
        if (Info.HasParam("intercept"))
        {
            return true;
        }

        return !_MaskRect.Contains(sp);
    }



}
