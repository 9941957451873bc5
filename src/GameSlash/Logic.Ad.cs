/*
 * Decides whether an interstitial or a rewarded video may be shown at each game moment, and
 * records which moment asked, in _type, for the code that plays the ad. Each Check method runs its
 * gates in order: level reached, gold held, SDK readiness, then a cooldown or a daily cap. It
 * returns false at the first gate that fails and logs why; only a full pass writes _type. Tuning
 * values are read from DRParam once, in the private constructor that the static instance runs.
 * Daily reward-video counts live in save data under a per-day key, shared by the shop, relive and
 * item checks and by AddRewardPlayCount.
 */
using UnityEngine;
using GameSlash.Utility;
using GameFramework;
using System;

namespace GameSlash
{

    public static partial class Logic
    {
        public class Ad
        {
            public enum AD_Type
            {
                Game_ReStart,
                Game_NextLevel,
                Game_LeaveShop,
                Game_BuyItem,
                Game_LevelExtraGold,
                Game_PhaseExtraReward,
                Game_AddSliceTimes,
                Game_Continue,
                Game_SkipLevel,
            }

            /// <summary>
            /// The one shared instance. Its constructor reads SaveData.instance and several DRParam
            /// values, so both must be ready when this class is first used.
            /// </summary>
            public static Ad instance = new Ad();
            /// <summary>
            /// Format for the daily counter key. {0} takes RealDayTime, so 2024-01-12 gives
            /// "__RewardVideoCount20240112", and the first check on a new day finds no key and
            /// starts from zero.
            /// </summary>
            private string ToDaySaveConstString = "__RewardVideoCount{0}";

            private Ad()
            {
                _SaveData = SaveData.instance;
                Log.Info("---------------------ToDay: {0}---------------------", RealDayTime());
                // Both timestamps start at zero, so the first interstitial check needs
                // realtimeSinceStartup to reach Interstitial_Interval. With an interval of 60, a
                // restart 45 seconds after launch is refused on the countdown gate.
                BeforePlayRewardVideoTime = 0;
                BeforePlayInterstitialTime = 0;
                RewardVideo_Coins = DRParam.GetIntParam("RewardVideo_Coins");
                RewardVideo_Level = DRParam.GetIntParam("RewardVideo_Level");
                Interstitial_Level = DRParam.GetIntParam("Interstitial_Level");
                RewardVideo_GetCoin = DRParam.GetIntParam("RewardVideo_GetCoin");
                Interstitial_Interval = DRParam.GetIntParam("Interstitial_Interval");
                ToolsVideo_ShowTime = DRParam.GetIntParam("ToolsVideo_ShowTime");
                RewardVideo_ShowTime = DRParam.GetIntParam("RewardVideo_ShowTime");
            }

            /// <summary>
            /// Reads _type, which each passing Check method writes directly. A check that fails
            /// leaves the value from the last pass, so callers should read it only right after a
            /// true result.
            /// </summary>
            public AD_Type Type
            {
                get { return _type; }
                private set { this._type = value; }
            }

            public float BeforePlayInterstitialTime;  // 用于插屏计时
            public float BeforePlayRewardVideoTime;
            /// <summary>
            /// Nothing in this class raises this count. Each restart or next-level check that finds
            /// it above zero spends one and returns false before any other gate runs, and before
            /// the cooldown stamp, so an offset does not restart the interval.
            /// </summary>
            public int VideoCounteractInterstitial;  // 视频广告抵消一定的插屏广告次数

            private int Interstitial_Level;
            private int Interstitial_Interval;

            private int RewardVideo_Level;
            private int RewardVideo_Coins;
            private int RewardVideo_GetCoin;

            private int ToolsVideo_ShowTime;
            private int RewardVideo_ShowTime;

            private Utility.SaveData _SaveData;
            private Logic.Ad.AD_Type _type;

            /// <summary>
            /// The month and day are zero-padded, so 2024-1-12 gives "20240112" and 2024-11-2 gives
            /// "20241102", each day its own counter key.
            /// </summary>
            private string RealDayTime()
            {
                DateTime currTime = DateTime.Today;
                return string.Format("{0}{1:00}{2:00}", currTime.Year, currTime.Month, currTime.Day);
            }

            //获取已使用的游戏时间
            private float RealGameTime()
            {
                return Time.realtimeSinceStartup;
            }

            /// <summary>
            /// 关卡重启
            /// </summary>
            /// <returns>是否可播放</returns>
            public bool CheckRestartInterstitialAD()
            {
                // 有抵消插屏次数，跳过插屏
                if (VideoCounteractInterstitial > 0)
                {
                    Log.Info("---------------------[----][插屏广告]有抵消插屏次数: {0}---------------------", VideoCounteractInterstitial);
                    VideoCounteractInterstitial--;
                    return false;
                }

                // Two level gates follow: the level in play, from Statistics, and the highest
                // unlocked level must both reach Interstitial_Level. With Interstitial_Level 5,
                // replaying level 3 is refused even when level 10 is unlocked.
                if (Logic.Statistics.instance.LevelData.id < this.Interstitial_Level)
                {
                    Log.Info("---------------------[----][插屏广告]未达到等级条件: {0}/{1}---------------------", Logic.Statistics.instance.LevelData.id, Interstitial_Level);
                    return false;
                }

                if (Common.MaxLevelId < this.Interstitial_Level)
                {
                    Log.Info("---------------------[----][插屏广告]未达到条件：{0}/{1}---------------------", Common.MaxLevelId, Interstitial_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsInterstitialReady())
                {
                    Log.Info("---------------------[----][插屏广告]未准备好---------------------");
                    return false;
                }

                // Seconds since the last approved interstitial, measured from approval and not
                // from when the ad ended. Example: interval 90, approved at 200 s, asked again at
                // 250 s gives 50, which is refused.
                float realDiffSec = RealGameTime() - this.BeforePlayInterstitialTime;
                if (realDiffSec < this.Interstitial_Interval)
                {
                    Log.Info("---------------------[----][插屏广告]倒计时未结束：{0}/{1}---------------------", realDiffSec, this.Interstitial_Interval);
                    return false;
                }

                // The stamp is taken here, at approval. Without it, the next check would measure
                // from the previous stamp and could pass at once, showing ads back to back.
                this.BeforePlayInterstitialTime = RealGameTime();
                this._type = AD_Type.Game_ReStart;
                Log.Info("---------------------[----][插屏广告]---------------------");
                return true;
            }


            /// <summary>
            /// 玩家进入下一关
            /// </summary>
            public bool CheckNextLevelInterstitialAD()
            {
                // Reuses every restart gate, including the offset count and the cooldown stamp,
                // then relabels a pass as Game_NextLevel. So restart and next-level interstitials
                // share one interval: an ad on restart blocks a next-level ad until the interval
                // ends.
                bool run = this.CheckRestartInterstitialAD();

                if (run)
                {
                    this._type = AD_Type.Game_NextLevel;
                }

                return run;
            }

            public bool CheckCoinLessRewardVideoAD()
            {
                // Offered only to players at or past RewardVideo_Level who hold less than
                // RewardVideo_Coins. With a limit of 100, a player with 99 gold passes this gate
                // and one with 100 is refused.
                if (Common.MaxLevelId < this.RewardVideo_Level)
                {
                    Log.Info("---------------------[离开商店][激励广告]未达到等级条件: {0}/{1}---------------------", Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (Common.Gold >= RewardVideo_Coins)
                {
                    Log.Info("---------------------[离开商店][激励广告]玩家金币大于限制金币: {0}/{1}---------------------", Common.Gold, RewardVideo_Coins);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[离开商店][激励广告]未准备好---------------------");
                    return false;
                }

                int playTimes = 0;
                string todayDay = RealDayTime();
                string saveKey = string.Format(ToDaySaveConstString, RealDayTime());
                // A missing key means no rewarded video has been counted today, so playTimes stays
                // 0 and the cap check below passes whenever RewardVideo_ShowTime is above 0.
                if (_SaveData.KeyExists(saveKey))
                {
                    playTimes = _SaveData.Load<int>(saveKey);
                    Log.Info("---------------------[离开商店][激励广告]今日：{0}，播放次数：{1}---------------------", todayDay, playTimes);
                }

                if (playTimes >= RewardVideo_ShowTime)
                {
                    Log.Info("---------------------[离开商店][激励广告]今日：{0}，播放次数到顶：{1}/{2}---------------------", todayDay, playTimes, RewardVideo_ShowTime);
                    return false;
                }

                // This check counts the video when it approves it, before anything plays, unlike
                // the relive and item checks. Example: at count 2 with RewardVideo_ShowTime 3, a
                // pass saves 3, and the next shop check that day is refused.
                _SaveData.Save(saveKey, playTimes + 1);

                this._type = AD_Type.Game_LeaveShop;

                Log.Info("---------------------[离开商店][激励广告]播放成功---------------------");
                return true;
            }

            /// <summary>
            /// Returns the configured coin amount as it is; nothing is granted, saved or counted
            /// here.
            /// </summary>
            public int PlayRewardVideoADGetCoin()
            {
                return RewardVideo_GetCoin;
            }

            /// <summary>
            /// The relive check has no gold gate and only reads the daily count. AddRewardPlayCount
            /// is the method in this class that raises the count for plays approved here.
            /// </summary>
            public bool CheckReliveRewardVideoAD()
            {
                if (Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[购买复活][激励广告]未达到等级条件: {0}/{1}---------------------", Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[购买复活][激励广告]未准备好---------------------");
                    return false;
                }

                int playTimes = 0;
                string todayDay = RealDayTime();
                // 计算看视频播放次数
                string saveKey = string.Format(ToDaySaveConstString, todayDay);
                if (_SaveData.KeyExists(saveKey))
                {
                    playTimes = _SaveData.Load<int>(saveKey);
                    Log.Info("---------------------[购买复活][激励广告]今日：{0}，播放次数：{1}---------------------", todayDay, playTimes);
                }

                // The cap is ToolsVideo_ShowTime, checked against the same daily counter that the
                // shop check raises. So shop videos use up this allowance too: with a cap of 2 and
                // two shop videos today, relive is refused.
                if (playTimes >= ToolsVideo_ShowTime)
                {
                    Log.Info("---------------------[购买复活][激励广告]今日：{0}，播放到顶：{1}/{2}---------------------", todayDay, playTimes, RewardVideo_ShowTime);
                    return false;
                }

                this._type = AD_Type.Game_BuyItem;

                Log.Info("---------------------[购买复活][激励广告]播放成功---------------------");
                return true;
            }

            public bool CheckBuyItemCoinRewardVideoAD(int needCoin)
            {
                if (Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[购买道具][激励广告]未达到等级条件: {0}/{1}---------------------", Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                // Offered only when the item costs more gold than the player holds. With needCoin
                // 50, holding 50 is refused and holding 49 passes.
                if (needCoin <= Common.Gold)
                {
                    Log.Info("---------------------[购买道具][激励广告]玩家金币大于限制金币: {0}/{1}---------------------", Common.Gold, needCoin);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[购买道具][激励广告]未准备好---------------------");
                    return false;
                }

                int playTimes = 0;
                string todayDay = RealDayTime();
                // 计算看视频播放次数
                string saveKey = string.Format(ToDaySaveConstString, todayDay);
                if (_SaveData.KeyExists(saveKey))
                {
                    playTimes = _SaveData.Load<int>(saveKey);
                    Log.Info("---------------------[购买道具][激励广告]今日：{0}，播放次数：{1}---------------------", todayDay, playTimes);
                }

                // Same daily counter and ToolsVideo_ShowTime cap as the relive check. This method
                // also leaves the count unchanged.
                if (playTimes >= ToolsVideo_ShowTime)
                {
                    Log.Info("---------------------[购买道具][激励广告]今日：{0}，播放到顶：{1}/{2}---------------------", todayDay, playTimes, RewardVideo_ShowTime);
                    return false;
                }

                // The relive and item paths both record Game_BuyItem, so Type alone does not tell
                // them apart.
                this._type = AD_Type.Game_BuyItem;

                Log.Info("---------------------[购买道具][激励广告]播放成功---------------------");
                return true;
            }

            /// <summary>
            /// Level-extra and phase-reward checks gate only on level and SDK readiness. They have
            /// no daily cap and do not touch the counter.
            /// </summary>
            public bool CheckLevelExtraRewardVideoAD()
            {
                if (Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[ 关卡额外奖励][激励广告]未达到等级条件: {0}/{1}---------------------", Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[ 关卡额外奖励][激励广告]未准备好---------------------");
                    return false;
                }

                this._type = AD_Type.Game_LevelExtraGold;

                return true;
            }

            public bool CheckPhaseRewardVideoAD()
            {
                if (Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[ 阶段额外奖励][激励广告]未达到等级条件: {0}/{1}---------------------", Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[阶段额外奖励][激励广告]未准备好---------------------");
                    return false;
                }

                this._type = AD_Type.Game_PhaseExtraReward;

                return true;
            }

            /// <summary>
            /// The slice-times, continue and skip checks gate only on SDK readiness, with no level
            /// gate or cap.
            /// </summary>
            public bool CheckAddSliceTimesRewardVideoAD()
            {
                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    return false;
                }

                this._type = AD_Type.Game_AddSliceTimes;

                return true;
            }

            public bool CheckLevelContinueRewardVideoAD()
            {
                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    return false;
                }

                this._type = AD_Type.Game_Continue;

                return true;
            }

            public bool CheckLevelSkipRewardVideoAD()
            {
                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    return false;
                }

                this._type = AD_Type.Game_SkipLevel;

                return true;
            }

            /// <summary>
            /// Unlike CheckRestartInterstitialAD, this insert check ignores the offset count, the
            /// level gates and the cooldown. It also does not stamp BeforePlayInterstitialTime, so
            /// it does not delay the next CheckRestartInterstitialAD.
            /// </summary>
            public bool CheckLevelRestartInsertAD()
            {
                if (!GameEntry.Sdk.IsInterstitialReady())
                {
                    return false;
                }
                this._type = AD_Type.Game_ReStart;

                return true;
            }

            public bool CheckLevelNextInsertAD()
            {
                if (!GameEntry.Sdk.IsInterstitialReady())
                {
                    return false;
                }

                this._type = AD_Type.Game_NextLevel;

                return true;
            }

            /// <summary>
            /// Read-then-save on today's shared counter: a stored n becomes n+1. On a new day the
            /// key is missing, so it writes 1. The shop, relive and item caps all read this same
            /// key.
            /// </summary>
            public void AddRewardPlayCount()
            {
                int playTimes = 0;
                // 计算看视频播放次数
                string saveKey = string.Format(ToDaySaveConstString, RealDayTime());
                if (_SaveData.KeyExists(saveKey))
                {
                    playTimes = _SaveData.Load<int>(saveKey);
                }

                _SaveData.Save(saveKey, playTimes + 1);
            }
        }
    }
}
