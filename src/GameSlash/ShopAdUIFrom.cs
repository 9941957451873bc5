/*
 * Runs a reward-video offer window that shows a coin amount, plays the video on request, and
 * grants the coins when the matching ad event reports success. Buttons and text are looked up once
 * in OnInit. Each open fetches the amount and subscribes to ad events, and OnClose removes that
 * subscription.
 */
using System;
using Game.GameFramework.Extensions.UI;
using static GameSlash.Logic;
using SlashUIFramework;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Ad = GameSlash.Logic.Ad;

namespace GameSlash
{
    public class ShopAdUIFrom : UGuiFormLogic
    {
        private Button mCloseBtn;
        private Button mWatchBtn;
        private Text mCoinText;
        private int coinNum;

        protected internal override void OnInit(object userData)
        {
            base.OnInit(userData);
            mCloseBtn= GetChildComponent<Button>("Button_close");
            mWatchBtn = GetChildComponent<Button>("Button_BuyVideo");
            mCoinText = GetChildComponent<Text>("Text_CoinNum");

            mCloseBtn.onClick.AddListener(OnCloseBtnClick);
            mWatchBtn.onClick.AddListener(OnWatchBtnClick);
        }
        
        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The amount is captured at open, so the gold granted matches the number on screen.
            coinNum = Ad.instance.PlayRewardVideoADGetCoin();
            mCoinText.text = coinNum.ToString();
            GameEntry.Event.Subscribe(AdEventArgs.EventId, OnRewardVideoComplete);
            
            DoPlay("in");
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
            GameEntry.Event.Unsubscribe(AdEventArgs.EventId, OnRewardVideoComplete);
        }

        private void OnCloseBtnClick()
        {
            StartCoroutine(CloseSelf());
        }

        private void OnWatchBtnClick()
        {
            GameEntry.Sdk.ShowRewardAD();
        }

        private void OnRewardVideoComplete(object sender, GameFramework.Event.GameEventArgs e)
        {
            AdEventArgs ee = (AdEventArgs)e;
            // Gold is added only for a successful Game_LeaveShop ad, but every ad event, including
            // failures and other types, still closes the window.
            if (ee.type == Ad.AD_Type.Game_LeaveShop && ee.isSuccess)
            {
                Common.UpdateGold(coinNum);
            }
            StartCoroutine(CloseSelf());
        }

        /// <summary>
        /// Plays the "out" animation, waits 0.3 s of scaled game time for it, then closes this box
        /// and calls Pop on the window manager.
        /// </summary>
        System.Collections.IEnumerator CloseSelf()
        {
            DoPlay("out");
            yield return new WaitForSeconds(0.3f);
            BaseWindowMananger.Instance.CloseMessageBox(this);
            BaseWindowMananger.Instance.Pop();
        }
    }
}
