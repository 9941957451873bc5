/*
 * Lists every slice effect row in a recycling scroll view and shows the player's total stars.
 * Picking an item stores the choice in game logic and redraws the visible items. Each open also
 * releases the input mask after a short delay.
 */
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using GameSlash;
using Game.GameFramework.Extensions.UI;
using SlashUIFramework;
using TMPro;
using UniRx.Triggers;
using UnityEngine.UI;

namespace GameSlash
{
    public class SliceEffectUIForm : UGuiFormLogic
    {
        [SerializeField] private Image mBackgroundImage;
        [SerializeField] private TextMeshProUGUI mStarNumText;
        [SerializeField] private SuperScrollView.LoopListView2 mScrollView;

        private DRSliceEffect[] sliceEffects;
        protected override internal void OnInit(object userData)
        {
            base.OnInit(userData);
            mBackgroundImage.color = Logic.GameLevelPhase.CurrBattleBKColor();

            // Row order fixes the item order: list index i shows sliceEffects[i].
            sliceEffects = GameEntry.DataTable.GetDataTable<DRSliceEffect>().GetAllDataRows();
            int itemCount = sliceEffects.Length;
            mScrollView.InitListView(itemCount, GetItemByIndex);

        }

        private SuperScrollView.LoopListViewItem2 GetItemByIndex(SuperScrollView.LoopListView2 view, int index)
        {
            var item = view.NewListViewItem("SliceEffectItem");
            SliceEffectItem sliceItem = item.GetComponent<SliceEffectItem>();
            // Each item gets its row id and reports a pick back through OnSelectedSlice.
            sliceItem.Init(sliceEffects[index].Id,OnSelectedSlice);
            return item;
        }

        private void OnSelectedSlice(int slice)
        {
            Logic.GameSliceEffect.UpdateSliceEffect(slice);
            // All visible items are redrawn so the old and new picks both update.
            mScrollView.RefreshAllShownItem();
        }

        protected override internal void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // This sums maxStarCount over all levels. For example, levels with 3, 2 and 0 give 5.
            int totalStarCount = Logic.Data.Levels.Values.ToArray().Sum(level => level.maxStarCount);
            mStarNumText.text = totalStarCount.ToString();

            // The mask is released once, 0.2 seconds after opening. If the form is disabled first,
            // the timer is dropped.
            Observable.Interval(TimeSpan.FromSeconds(0.2f)).TakeUntilDisable(this).Take(1).Subscribe(_ =>
            {
                QuitMaskHandler();
            });
            
            mScrollView.RefreshAllShownItem();

        }
        
        protected override internal void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        public void OnHomeButtonClick()
        {
            BaseWindowMananger.Instance.CloseMessageBox(this);
        }
    }
}
