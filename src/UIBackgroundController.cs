/*
 * Keeps one full-screen gradient background under the UI instance root. Its top and bottom colours
 * come from a level's colour data. The singleton is created on first use. It starts on the level
 * after the highest one when that level's row exists, and otherwise on the highest level.
 */
using System;
using Coffee.UIExtensions;
using GameFramework;
using GameSlash;
using UnityEngine;

public class UIBackgroundController
{
    public static UIBackgroundController instance;
    private GameObject backgroundObj;

    public int backgroundLevelId { get; private set; }

    private UIBackgroundController()
    {
        // Example: with MaxLevelId 12, the id is 13 when row 13 exists, and 12 otherwise.
        backgroundLevelId = GameSlash.Logic.Common.MaxLevelId + 1;
        var levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(backgroundLevelId);
        if (levelData == null)
        {
            backgroundLevelId = GameSlash.Logic.Common.MaxLevelId;
        }

        backgroundObj = new GameObject("_Background_");
        RectTransform trans = backgroundObj.GetOrAddComponent<RectTransform>();
        // raycastTarget false keeps the background from catching clicks meant for the forms.
        backgroundObj.GetOrAddComponent<UnityEngine.UI.Image>().raycastTarget = false;
        backgroundObj.transform.SetParent(GameEntry.UI.UIInstanceRoot);
        backgroundObj.transform.localScale = new Vector3(1f, 1f, 1f);
        backgroundObj.transform.localRotation = Quaternion.identity;

        // The zero-to-one anchors and zero offsets make the background fill the UI root.
        trans.anchorMin = new Vector2(0, 0);
        trans.anchorMax = new Vector2(1, 1);
        trans.offsetMin = new Vector2(0, 0);
        trans.offsetMax = new Vector2(0, 0);
        trans.pivot = new Vector2(0.5f,0.5f);
        mUiGradient = backgroundObj.GetOrAddComponent<UIGradient>();
        SetDirection(UIGradient.Direction.Vertical);
        
        Log.Info("Create Controller UIBackgroundController success..................");
    }

    public static UIBackgroundController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIBackgroundController();
            }

            return instance;
        }
    }

    private UIGradient mUiGradient;

    public void SetDirection(UIGradient.Direction dir)
    {
        switch (dir)
        {
            case UIGradient.Direction.Horizontal:
                mUiGradient.direction = UIGradient.Direction.Horizontal;
                break;
            case UIGradient.Direction.Vertical:
                mUiGradient.direction = UIGradient.Direction.Vertical;
                break;
            case UIGradient.Direction.Angle:
                mUiGradient.direction = UIGradient.Direction.Angle;
                break;
            case UIGradient.Direction.Diagonal:
                mUiGradient.direction = UIGradient.Direction.Diagonal;
                break;
            default:
                // Only the four named directions are accepted.
                throw new ArgumentOutOfRangeException(nameof(dir), dir, null);
        }
    }

    public void SetBackgroundWithLevel(int levelId)
    {
        // A levelId of zero or less keeps the current id, so for example -1 applies the stored
        // level's colours again.
        if (levelId > 0)
        {
            backgroundLevelId = levelId;
        }

        var levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(backgroundLevelId);
        // A missing row changes nothing, and the background is not shown.
        if (levelData != null)
        {
            var levelXmlData = GameSlash.Logic.Common.GetLevelXmlData(backgroundLevelId);
            SetBackground(levelXmlData.levelColorData.BackgroundTopColor, levelXmlData.levelColorData.BackgroundBottomColor);
        }
    }

    private void SetBackground(Color top, Color bottom)
    {
        // Setting the colours also makes the background visible.
        ShowBackground();
        mUiGradient.color1 = top;
        mUiGradient.color2 = bottom;
    }

    public void ShowBackground()
    {
        backgroundObj.SetActive(true);
    }

    public void HideBackground()
    {
        backgroundObj.SetActive(false);
    }
}
