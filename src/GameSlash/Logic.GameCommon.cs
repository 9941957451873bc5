/*
 * Holds how and with what state the player entered a level, works out day and time statistics from
 * Data.Setting, and sends the level_enter analytics. EnterLevel stores EnterLevelID and
 * EnterLevelState, which Battle's ad analytics read later.
 */
using System;
using System.Collections.Generic;
using Entitas;
using static GameSlash.GameData;
using SlashUIFramework;
using GameSlash.Utility;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class GameCommon
        {
            /// <summary>
            /// Aliases share values: FromLevelBoard and Next equal convention, FromStage equals
            /// select, Retry equals restart.
            /// </summary>
            public enum EnterMethod
            {
                convention,         // 择卷进入
                select,             // 选择进入
                restart,            // 重玩进入
                FromStage = select,
                FromLevelBoard = convention,
                Retry = restart,
                Next = convention
            }

            public static string EnterLevelID = string.Empty;
            public static string EnterLevelState = string.Empty;
            public static EnterMethod EnterBattleMethod;

            public static int QueryNoAdState = 0;

            /// <summary>
            /// 判断玩家是否真实的看广告
            /// </summary>
            /// <returns>true：没有插屏广告或者关闭</returns>
            public static bool HasNoAds()
            {
                // Needs both the saved no-ads flag and a QueryNoAdState other than 3.
                return Data.NoADs && QueryNoAdState != 3;
            }

            public static string StatisticsPlayDay()
            {
                var preTime = DateTime.Now.ToString("yyyy-MM-dd");
                string savePreTime = Data.Setting.PrePlayDay;
                // Counts each calendar date once; a second call on the same date leaves PlayDay
                // unchanged. The change stays in Data.Setting until Data.Save.
                if (preTime != savePreTime)
                {
                    Data.Setting.PlayDay++;
                    Data.Setting.PrePlayDay = preTime;
                }

                return Data.Setting.PlayDay.ToString();
            }

            public static string StatisticsPlayTime()
            {
                // Rounds up: 61 gives 2, 120 gives 2 and 0 gives 0.
                return Math.Ceiling(Data.Setting.PlayTime / 60f).ToString();
            }

            public static void EnterLevel(int levelID, EnterMethod method)
            {
                GameData.Level levelData = Logic.GameLevel.GetLevelDataByID(levelID);
                var staticData = levelData == null ? null : GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelData.id);
                var param = new Dictionary<string, string>();
                param.Add("level", levelID.ToString());
                param.Add("active_count", levelData == null ? "0" : levelData.playTimes.ToString());
                param.Add("from", method.ToString());
                // enter_state is "0" for a skipped level, the best star count when there is one,
                // and "-1" otherwise, including unplayed levels.
                if (levelData != null && levelData.isJumpOver)
                {
                    param.Add("enter_state", "0");
                }
                else if (levelData != null && levelData.maxStarCount > 0)
                {
                    param.Add("enter_state", levelData.maxStarCount.ToString());
                }
                else
                {
                    param.Add("enter_state", "-1");
                }

                bool hasCompletePhase = staticData != null && Logic.GameLevelPhase.HasPassPhase(staticData.Phase);
                // allDone needs 3 stars on every level of the phase, so a 10-level phase needs 30.
                // With no level record, staticData is null and stage_state is "fail".
                bool completePhaseAllLevel = staticData != null && Logic.GameLevelPhase.GetPhaseStarNum(staticData.Phase) ==
                                  Logic.GameLevelPhase.GetPhaseByID(staticData.Phase).Count * 3;
                if (completePhaseAllLevel)
                {
                    param.Add("stage_state", "allDone");
                }
                else if (hasCompletePhase)
                {
                    param.Add("stage_state", "across");
                }
                else
                {
                    param.Add("stage_state", "fail");
                }

                EnterLevelID = levelID.ToString();
                EnterLevelState = param["enter_state"];
                GameEntry.Sdk.SendEvent("level_enter", param);
            }
        }
    }
}
