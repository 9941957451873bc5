/*
 * Chooses how an ad request for each ADType is served, then plays it. CheckADStatus prefers a
 * rewarded video, then an interstitial, each behind a per-type cooldown from the DRAds row.
 * Failing both, it allows a free Normal completion, limited per battle by Special. PlayAD shows
 * the chosen ad, or for Normal and no-ads fires GameADCompleteEvent at once, which Battle handles.
 * Init must run first, since it fills the per-type dictionaries from DRAds.
 */
using GameSlash.Utility;
using System.Collections.Generic;
using SlashUIFramework;
using static GameSlash.GameData;
using UnityEngine;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class GameAD
        {
            public enum ADType
            {
                None,
                // 重复利用已有枚举，方便待结算使用
                ReliveAndAddTimes,          // 复活并增加步数
                Relive,                     // 复活
                ReplayLevel,                // 重试此关
                SkipLevel,                  // 跳过此关
                StageSelectLevel,           // 选关
                OpenNewStage,               // 解锁主题
                RetryStage,                 // 重新激活主题（已解锁看广告解锁星星）
            }

            public enum ShowType
            {
                None,       // 既没有视频也没有插屏
                NOAds,      // 已开启无视频无插屏模式
                Normal,     // 无视频与无插屏，只有其他广告
                Insert,     // 只有插屏
                Reward,     // 只有视频
            }

            private static bool isInit = false;
            public static int UIFormID = -1;
            /// <summary>
            /// While true, the next PlayAD call returns before anything plays, and clears it.
            /// </summary>
            private static bool _FisrtPlayAD = true;

            public static ADType CurrPlayAdType = ADType.None;
            /// <summary>
            /// Normal plays per ad id in this battle, compared with the row's Special limit.
            /// </summary>
            private static readonly Dictionary<int, int> _BattlePlayTimes = new Dictionary<int, int>();
            /// <summary>
            /// Last play time per ad id for each kind; -1 means never played, which passes the
            /// cooldown test.
            /// </summary>
            private static readonly Dictionary<int, float> _PrePlayRewardTimes = new Dictionary<int, float>();
            private static readonly Dictionary<int, float> _PrePlayInsertTimes = new Dictionary<int, float>();

            public static void Init()
            {
                if (isInit)
                {
                    return;
                }

                isInit = true;
                // The ADType value is used as the DRAds row id, so each row id must match its enum
                // value for the lookups in CheckADStatus and PlayAD.
                DRAds[] ads = GameEntry.DataTable.GetDataTable<DRAds>().GetAllDataRows();
                for (int i = 0; i < ads.Length; i++)
                {
                    _BattlePlayTimes.Add(ads[i].Id, 0);
                    _PrePlayRewardTimes.Add(ads[i].Id, -1);
                    _PrePlayInsertTimes.Add(ads[i].Id, -1);
                }
            }

            public static void ClearBattle()
            {
                for (int i = 0; i < _BattlePlayTimes.Count; i++)
                {
                    _BattlePlayTimes[i] = 0;
                }
            }

            public static ShowType CheckADStatus(int id)
            {
                if (GameCommon.HasNoAds())
                {
                    return ShowType.NOAds;
                }

                DRAds ad = GameEntry.DataTable.GetDataTable<DRAds>().GetDataRow(id);
                int times = _BattlePlayTimes[id];
                float rtime = _PrePlayRewardTimes[id];
                float itime = _PrePlayInsertTimes[id];
                if (ad.CanPlayReward)
                {
                    // Example: RewardCD 30 and a video at 100 s. At 120 s the type is still
                    // cooling down; at 130 s it plays if the SDK has a video ready.
                    if (rtime < 0 || Time.realtimeSinceStartup - rtime >= ad.RewardCD)
                    {
                        if (GameEntry.Sdk.IsRewardVideoReady())
                        {
                            return ShowType.Reward;
                        }
                    }
                }

                if (ad.CanPlayInsert)
                {
                    if (itime < 0 || Time.realtimeSinceStartup - itime >= ad.InsertCD)
                    {
                        if (GameEntry.Sdk.IsInterstitialReady())
                        {
                            return ShowType.Insert;
                        }
                    }
                }
                // Special -1 means no limit on Normal plays. With Special 2, the third Normal
                // request in a battle gets None.
                return ad.Special == -1 || times < ad.Special ? ShowType.Normal : ShowType.None;
            }

            public static void PlayAD(ADType t, int phase, int uiFormID = -1)
            {
                int id = (int) t;
                ShowType type = CheckADStatus(id);

                // The status is computed first, but the first call after launch only clears the
                // flag and returns.
                if (_FisrtPlayAD)
                {
                    _FisrtPlayAD = false;
                    return;
                }

                if (type == ShowType.None)
                {
                    TipWindowManager.Instance.ShowTip(new TipUIContext(), "Tips_VideoUnready");
                    return;
                }

                // Set only for a play that goes ahead; a None result shows a tip and leaves both
                // values unchanged.
                CurrPlayAdType = t;
                UIFormID = uiFormID;

                switch (type)
                {
                    case ShowType.Reward:
                        GameEntry.Sdk.ShowRewardAD();
                        // The cooldown is stamped when the ad is requested, not when it ends.
                        _PrePlayRewardTimes[id] = Time.realtimeSinceStartup;
                        break;
                    case ShowType.Insert:
                        GameEntry.Sdk.ShowInterstitialAD();
                        _PrePlayInsertTimes[id] = Time.realtimeSinceStartup;
                        break;
                    case ShowType.Normal:
                        // Only Normal plays count toward Special; no-ads completions do not.
                        _BattlePlayTimes[id]++;
                        GameEntry.Event.Fire(null, new GameADCompleteEvent(uiFormID, true, CurrPlayAdType, false, true));
                        break;
                    case ShowType.NOAds:
                        GameEntry.Event.Fire(null, new GameADCompleteEvent(uiFormID, true, CurrPlayAdType, false, true));
                        break;
                }
            }
        }
    }
}
