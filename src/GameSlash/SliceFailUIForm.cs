/*
 * Shows a battle-message popup that plays its "slicestart" animation. When the animation
 * completes, the popup closes itself and opens the battle-failed box, passing on the user data it
 * was opened with.
 */
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using UnityEngine;
using SlashUIFramework;
using DG.Tweening.Core;

namespace GameSlash
{
    //切水果过关失败弹窗
    public class SliceFailUIContext : UIContext
    {
        public SliceFailUIContext():base(UINameConst.BattleSliceFailUI,UIFormat.Battle_Message)
        {
            
        }
    }

    public class SliceFailUIForm : UGuiFormLogic
    {
        private object data;
        protected override internal void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // userData must be a WindowData, which WindowManager always passes.
            WindowData windowData  = (WindowData)userData;
            this.data = windowData.UserData;
            DoRestartById("slicestart");
        }

        public void OnAnimationComplete()
        {
            BaseWindowMananger.Instance.CloseMessageBox(this);
            BattleWindowManager.Instance.ShowMessageBox(new GameBattleFailedUIContext(),data);
        }

        protected override internal void OnClose(object userData)
        {
            base.OnClose(userData);
            // Rewinding means the next open restarts the animation from its first frame.
            RewindAnimation();
        }
    }
}
