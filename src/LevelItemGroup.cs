/*
 * Manages the LevelItem children of one phase. Init collects them, stores the click handler and
 * level list, then fills them when the phase is unlocked or hides the whole group when it is not.
 * Refresh matches items to levels by index, and each LevelItem's click comes back through
 * OnLevelItemClick to the stored handler.
 */
using System;
using System.Collections.Generic;
using GameSlash;
using UnityEngine;

public class LevelItemGroup : MonoBehaviour
{
    private Action<DRLevels> onLevelItemClick;
    private ProcedureStage procedureOwner;
    public LevelItem[] items { private set; get; }
    private List<DRLevels> levels;

    public void Init(int phase, List<DRLevels> levels, Action<DRLevels> onItemClick)
    {
        items = GetComponentsInChildren<LevelItem>();
        onLevelItemClick = onItemClick;

        if (items == null)
        {
            return;
        }

        this.levels = levels;

        if (Logic.Level.IsUnlockPhase(phase))
        {
            Refresh();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ResetItemState()
    {
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(true);
            }
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Extra items are hidden: 10 items and 8 levels hide indices 8 and 9; ResetItemState
            // shows them again.
            if (i > levels.Count - 1)
            {
                items[i].gameObject.SetActive(false);
            }
            else
            {
                items[i].Init(levels[i]);
            }
        }
    }

    public void OnLevelItemClick(DRLevels level)
    {
        // The handler may be null, in which case clicks are dropped.
        if (onLevelItemClick != null)
        {
            onLevelItemClick(level);
        }
    }
}
