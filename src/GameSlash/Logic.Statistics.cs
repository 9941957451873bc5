/*
 * Tracks one battle's scoring, stars, item drops and analytics counters on a single shared
 * instance. init resets everything for a level. Each Slash then updates the areas and scores,
 * recomputes stars, and checks for a win or the move limit, firing UI events. checkFallDownItem
 * and RandomFallDownItem decide drops, with the chance rising after misses. A win merges the
 * result into the saved level record and phase stars through Logic.Level. Callers set
 * LevelTotalPolyArea and LevelRemainPolyArea; init does not.
 */
using GameSlash.Utility;
using System.Collections.Generic;
using System.Linq;
using SlashUIFramework;
using static GameSlash.GameData;
using UnityEngine;
using GameFramework.DataTable;

namespace GameSlash
{
    public static partial class Logic
    {
        public class Statistics
        {
            /// <summary>
            /// The only instance; the constructor is private.
            /// </summary>
            public static Logic.Statistics instance = new Logic.Statistics ();
            /// <summary>
            /// The running best record; init starts it from the saved bests of a played level.
            /// </summary>
            public LevelData LevelData;
            /// <summary>
            /// This battle's result, filled on a win and merged into LevelData.
            /// </summary>
            public LevelData NewLevelData;
            /// <summary>
            /// The saved record at init, or an empty one for a new level.
            /// </summary>
            public LevelData OldLevelData;
            public DRLevels LevelStaticData;
            public bool isWin = false;
            /// <summary>
            /// Sum of per-slice removed fractions; init sets it back to 0.
            /// </summary>
            private float SlahTotalPercent = 0;
            public float LevelRemovePolyArea = 0;
            private BaseController controller;
            public List<int> UseItems;
            public List<int> DropItems;
            public List<int> DropUseItems;
            public List<int> InvalidItems;
            /// <summary>
            /// Extra drop chance, in points, for bands 1 to 7. Misses raise it and a hit resets it.
            /// </summary>
            private Dictionary<int,int> dorpItemPrecent;

            private Statistics()
            {
            }

            #region 游戏数据
            public int ReliveCount
            {
                get;
                set;
            }

            public int VideoReliveCount
            {
                get;
                set;
            }

            public int VideoBuyItemCount
            {
                get;
                set;
            }

            public int EnterShopCount
            {
                get;
                set;
            }

            public int SliceObstacleCount
            {
                get;
                set;
            }

            public bool isNewLevel {
                get;
                private set;
            }

            public bool isGameOver {
                get;
                private set;
            }

            public int SlashCount {
                get;
                private set;
            }

            /// <summary>
            /// Moves since start or since the last Relive, which the move limit uses. SlashCount
            /// keeps counting across relives.
            /// </summary>
            public int MaxSlashCount {
                get;
                private set;
            }

            public float SlashMaxPercent {
                get;
                private set;
            }

            public int SlashScore {
                get;
                private set;
            }

            public int SlashBaseScore {
                get;
                private set;
            }

            public float SlashBattleTime {
                get;
                private set;
            }

            public int LevelStar {
                get;
                private set;
            }

            public float LevelTotalPolyArea {
                get;
                set;
            }

            public float LevelRemainPolyArea {
                get;
                set;
            }

            public int TimeScore {
                get;
                private set;
            }

            public int SlashMaxPercentScore {
                get;
                private set;
            }

            public int SlashNumScore {
                get;
                private set;
            }


            public int SlashAreaScore {
                get;
                private set;
            }
            #endregion

            #region 数据统计
            /// <summary>
            /// 初始化方案
            /// 初始化所有状态的参数
            /// </summary>
            public Statistics init(BaseController controller,int levelID)
            {
                this.controller = controller;
                this.OldLevelData = Logic.Level.GetLevelData(levelID);
                // Decided before the empty record replaces null, so a missing save marks the level
                // as new.
                this.isNewLevel = this.OldLevelData == null;
                this.isWin = false;

                if (this.OldLevelData == null) {
                    this.OldLevelData = new LevelData ();
                }
                NewLevelData = new LevelData ();
                NewLevelData.id = levelID;

                this.LevelData = new LevelData ();
                this.LevelData.id = levelID;
                // A played level starts from its saved bests, so the merge on a win compares
                // against them.
                if (!this.isNewLevel) {
                    this.LevelData.bestTime = this.OldLevelData.bestTime;
                    this.LevelData.maxScore = this.OldLevelData.maxScore;
                    this.LevelData.maxStars = this.OldLevelData.maxStars;
                    this.LevelData.minSlashNum = this.OldLevelData.minSlashNum;
                    this.LevelData.maxSlashPercent = this.OldLevelData.maxSlashPercent;
                    this.LevelData.dropdownCoinCount = this.OldLevelData.dropdownCoinCount;
                    this.LevelData.IsGetExtraReward = this.OldLevelData.IsGetExtraReward;
                }

                this.isGameOver = false;
                this.ReliveCount = 0;
                this.SlashCount = 0;
                this.MaxSlashCount = 0;
                this.SlashMaxPercent = 0;
                this.SlashScore = 0;
                this.SlashBaseScore = 0;
                this.SlashBattleTime = 0;
                this.LevelStar = 0;
                this.SlahTotalPercent = 0;
                this.LevelRemovePolyArea = 0;
                this.TimeScore = 0;
                SlashNumScore = 0;
                SlashMaxPercentScore = 0;
                SlashAreaScore = 0;

                VideoReliveCount = 0;
                VideoBuyItemCount = 0;
                EnterShopCount = 0;
                SliceObstacleCount = 0;

                UseItems = new List<int> ();
                DropItems = new List<int> ();
                DropUseItems = new List<int> ();
                InvalidItems = new List<int> ();
                dorpItemPrecent = new Dictionary<int, int> ();
                // Seeds bands 1 to 7, the only indexes checkFallDownItem uses; it reads them with
                // the indexer.
                for (int i = 1; i < 8 ; i++) {
                    dorpItemPrecent[i] = 0;
                }

                this.LevelStaticData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelID);


                return this;
            }

            public BaseController GetController(){
                return this.controller;
            }
                
            /// <summary>
            /// 获取匕首插到物体上时的相关数据
            /// </summary>
            /// <param name="remainArea">插入的面积.</param>
            public void Slash(float remainArea)
            {
                // Needs LevelRemainPolyArea to hold the previous remainder. Example: total 200,
                // remainder 200, and a call with 150 removes 50, a fraction of 0.25.
                float currentRemovePolyArea = LevelRemainPolyArea - remainArea;

                LevelRemovePolyArea = LevelRemovePolyArea + currentRemovePolyArea;
                LevelRemainPolyArea = remainArea;

                SlashCount++;
                MaxSlashCount++;

                float percent = currentRemovePolyArea / LevelTotalPolyArea;
                SlahTotalPercent += percent;
                // The best single slice is updated before scoring, so caclPrecentScore compares
                // against a value that already includes this slice.
                if (this.SlashMaxPercent < percent) {
                    SlashMaxPercent = percent;
                }
                // Order matters: score first, stars from the new score, then the win check, which
                // can add the time bonus and recompute the stars.
                caclPrecentScore(percent);
                caclCurrentStar();
                checkIsGameOver();

            }
            /// <summary>
            /// 检查是否扔出道具
            /// </summary>
            /// <returns>The fall down item.</returns>
            /// <param name="precent">Precent.</param>
            public DRItems checkFallDownItem(float precent)
            {
                bool result = false;
                // Range(1, 101) gives 1 to 100.
                int random = UnityEngine.Random.Range (1, 101);
                // Converts the fraction to a percent. Bands include their lower bound only, so 30
                // falls in the 30–50 band, and 100 or more lands in the last band along with
                // values below 2.
                precent *= 100;
                int index = 7;
                int minIx = 0;
                int maxIx = 0;

                // The levels listed in IsAddDropProbability use higher base chances than the rest.
                if (IsAddDropProbability())
                {
                    if (precent >= 50 && precent < 100)
                    {
                        index = 1;
                        minIx = 0;
                        maxIx = 50;
                    }
                    else if (precent >= 30 && precent < 50)
                    {
                        index = 2;
                        minIx = 0;
                        maxIx = 70;
                    }
                    else if (precent >= 20 && precent < 30)
                    {
                        index = 3;
                        minIx = 0;
                        maxIx = 70;
                    }
                    else if (precent >= 10 && precent < 20)
                    {
                        index = 4;
                        minIx = 0;
                        maxIx = 60;
                    }
                    else if (precent >= 5 && precent < 10)
                    {
                        index = 5;
                        minIx = 0;
                        maxIx = 50;
                    }
                    else if (precent >= 2 && precent < 5)
                    {
                        index = 6;
                        minIx = 0;
                        maxIx = 30;
                    }
                    else
                    {
                        index = 7;
                        minIx = 0;
                        maxIx = 1;
                    }
                }
                else
                {
                    if (precent >= 50 && precent < 100)
                    {
                        index = 1;
                        minIx = 0;
                        maxIx = 20;
                    }
                    else if (precent >= 30 && precent < 50)
                    {
                        index = 2;
                        minIx = 0;
                        maxIx = 40;
                    }
                    else if (precent >= 20 && precent < 30)
                    {
                        index = 3;
                        minIx = 0;
                        maxIx = 40;
                    }
                    else if (precent >= 10 && precent < 20)
                    {
                        index = 4;
                        minIx = 0;
                        maxIx = 30;
                    }
                    else if (precent >= 5 && precent < 10)
                    {
                        index = 5;
                        minIx = 0;
                        maxIx = 15;
                    }
                    else if (precent >= 2 && precent < 5)
                    {
                        index = 6;
                        minIx = 0;
                        maxIx = 10;
                    }
                    else
                    {
                        index = 7;
                        minIx = 0;
                        maxIx = 1;
                    }
                }


                // A hit needs random below maxIx plus the band's bonus. In the normal 10–20 band,
                // maxIx 30 lets 1 to 29 hit at first, 29 in 100.
                result = (random >= minIx && random < maxIx + dorpItemPrecent[index]);
                if (!result)
                {
                    // A miss raises the bonus by a fifth of the band width, capped at width − 1:
                    // the normal 10–20 band goes 6, 12, 18, 24, 29. In the last band the width is
                    // 1, so the step and the cap are 0 and no roll hits.
                    int increaseRate = (maxIx - minIx) / 5;
                    dorpItemPrecent [index] = System.Math.Min(maxIx - minIx - 1, dorpItemPrecent [index] + increaseRate);
                    return null;
                } 
                else
                {
                    // A hit resets only this band's bonus.
                    dorpItemPrecent [index] = 0;
                    return RandomFallDownItem ();
                }
            }

            /// <summary>
            /// 是否该关卡掉落道具增加
            /// </summary>
            /// <returns></returns>
            private bool IsAddDropProbability()
            {
                // Levels 5–7, 11–12, 26–27, 31–32 and 46–47 use the raised chances.
                if (LevelData.id >= 5 && LevelData.id <= 7)
                {
                    return true;
                }
                if (LevelData.id >= 11 && LevelData.id <= 12)
                {
                    return true;
                }
                if (LevelData.id >= 26 && LevelData.id <= 27)
                {
                    return true;
                }
                if (LevelData.id >= 31 && LevelData.id <= 32)
                {
                    return true;
                }
                if (LevelData.id >= 46 && LevelData.id <= 47)
                {
                    return true;
                }
                return false;
            }

            private DRItems[] RandomList()
            {
                // These level ranges narrow the pool to two fixed item rows; other levels use the
                // whole table.
                if (LevelData.id >= 11 && LevelData.id <=15)
                {
                    DRItems[] drs = new DRItems[2];
                    drs[0] = Logic.Items.GetDrItems(6);
                    drs[1] = Logic.Items.GetDrItems(2);
                    return drs;
                }
                if (LevelData.id >= 31 && LevelData.id <=35)
                {
                    DRItems[] drs = new DRItems[2];
                    drs[0] = Logic.Items.GetDrItems(6);
                    drs[1] = Logic.Items.GetDrItems(5);
                    return drs;
                }
                if (LevelData.id >= 56 && LevelData.id <=60)
                {
                    DRItems[] drs = new DRItems[2];
                    drs[0] = Logic.Items.GetDrItems(6);
                    drs[1] = Logic.Items.GetDrItems(4);
                    return drs;
                }
                return Logic.Items.GetDrItems();
            }

            public DRItems RandomFallDownItem()
            {
                int sum = 0;
                DRItems[] items = RandomList();
                List<DRItems> allItem = new List<DRItems>();
                for (int i = 0; i < items.Length; i++) {

                    // Candidates must be usable on the board, droppable and unlocked. Coins drop
                    // out once this level's dropped coin count reaches the row's totalCount param.
                    if (CanUseItem(items [i].Id)  && items [i].IsDrop == 1 && Logic.Items.IsUnlockItem(items [i].Id)) {
                        if (items [i].Id == BattleConst.Item_Coin_ID && LevelData.dropdownCoinCount >= items [i].GetIntParam ("totalCount")) {
                            continue;
                        }
                        allItem.Add (items [i]);
                        sum += items [i].Weight;
                    }
                }
                // No candidate gives no drop.
                if (sum == 0) {
                    return null;
                }
                iSlash.SlashUtils.Shuffle(allItem);
                int random = UnityEngine.Random.Range (0, sum);
                int runningSum = 0;
                DRItems dropItem = null;
                for (int i = 0; i < allItem.Count; i++) {
                    DRItems item = allItem [i];
                    runningSum += item.Weight;
                    // As in Battle.RandomItemID, a roll below the running sum picks that item.
                    if (random >= runningSum) {
                        continue;
                    } else {
                        dropItem = item;
                        break;
                    }
                }
                
                if (dropItem == null) {
                    return null;
                }
                // A coin drop is counted and the level record saved at once. init copies
                // dropdownCoinCount from the saved record, so the cap holds across replays.
                if (dropItem.Id == BattleConst.Item_Coin_ID) {
                    this.LevelData.dropdownCoinCount ++;
                    Logic.Level.saveNewLevel(this.LevelData);
                    Logic.Common.SaveLevelData();
                }
                return dropItem;
            }

            /// <summary>
            /// 复活
            /// </summary>
            public void Relive()
            {
                this.ReliveCount ++;
                // Resetting MaxSlashCount gives a fresh set of MaxSliceTimes moves after a relive.
                this.MaxSlashCount = 0;
            }

            /// <summary>
            /// 步骤达到最大之后如果没有过关则game over
            /// </summary>
            private void checkIsGameOver()
            {
                // The cleared share as a whole percent, cut down: 79.9 reads 79, below a Percent
                // of 80.
                int precent = GetRemainPrecent ();
                if (precent < LevelStaticData.Percent) {
                    // An equality test, so the event fires on the move that reaches the limit and
                    // not on later moves.
                    if (MaxSlashCount == LevelStaticData.MaxSliceTimes)
                    {
                        GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIMaxSlice));
                    }
                } else {
                    // The time bonus uses whole seconds: under 15 gives 15% of the base score,
                    // 15–29 gives 12%, 30–39 gives 10%, 40–59 gives 5%, and 60 or more gives
                    // nothing. A base of 1000 at 20 s adds 120.
                    int slash_time = (int)SlashBattleTime;
                    float percent = 0f;
                    if (slash_time < 15) {
                        percent = 0.15f;
                    } else if (slash_time >= 15 && slash_time < 30) {
                        percent = 0.12f;
                    } else if (slash_time >= 30 && slash_time < 40) {
                        percent = 0.1f;
                    } else if (slash_time >= 40 && slash_time < 60) {
                        percent = 0.05f;
                    }
                    TimeScore = (int)(percent * SlashBaseScore);
                    SlashScore += (int)(percent * SlashBaseScore);
                    caclCurrentStar ();
                    this.isGameOver = true;
                    NewLevelData.bestTime = slash_time;
                    NewLevelData.maxScore = SlashScore;
                    NewLevelData.maxStars = LevelStar;
                    NewLevelData.minSlashNum = SlashCount;
                    NewLevelData.maxSlashPercent = SlashMaxPercent;
                    // Taken before the merge overwrites LevelData.maxStars, so only stars above
                    // the old best go to the phase: old 1 and new 3 adds 2.
                    int newAddStar = LevelStar - this.LevelData.maxStars;
                    // The merge changes LevelData in place and returns it, and that object becomes
                    // the stored record.
                    this.LevelData = Logic.Level.ComparerLevelData (this.LevelData, NewLevelData);
                    Logic.Level.saveNewLevel (this.LevelData);
                    if (newAddStar > 0) {
                        Logic.Level.AddPhaseStars(this.LevelStaticData.Phase, newAddStar);
                    }
                    isWin = true;

                    if (this.controller.isTutorial())
                    {
                        var tut = new TutorialEventArgs(TutorialOperation.LEVELCOMPLETE, null);
                        GameEntry.Event.Fire(this, tut);
                    }
                    GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIWinner));
                }


            }

            /// <summary>
            /// 记录分析数据
            /// </summary>
            public void LogEvent()
            {
                var param = new Dictionary<string, string>();
                param.Add("level", LevelData.id.ToString());
                param.Add("isFirst", isNewLevel ? "true" : "false");
                // isSuccess: a finished battle reports success or re-success, depending on whether
                // a relive happened. An unfinished one reports re-fail or nore-fail.
                if (isGameOver)
                {
                    if (ReliveCount > 0)
                    {
                        param.Add("isSuccess", isWin ? "re-success" : "re-fail");
                    }
                    else
                    {
                        param.Add("isSuccess", isWin ? "success" : "nore-fail");
                    }
                }
                else
                {
                    param.Add("isSuccess", ReliveCount > 0 ? "re-fail" : "nore-fail");
                }
                param.Add("isPass", OldLevelData.maxStars.ToString());
                param.Add ("retain_coins", Logic.Common.Gold.ToString ());
                param.Add("score", SlashScore.ToString());
                param.Add("star", NewLevelData.maxStars.ToString());
                param.Add("slice_sum", SlashCount.ToString());
                param.Add("slice_obstacle", SliceObstacleCount.ToString());
                param.Add("time", SlashBattleTime.ToString());

                param.Add("video_relive", VideoReliveCount.ToString());
                param.Add("video_item", VideoBuyItemCount.ToString());

                // Each item field counts how often one id occurs in its list.
                param.Add("itemuse_guard", CaclListChildCount(UseItems,1) + string.Empty);
                param.Add("guard_activation", CaclListChildCount(InvalidItems,1) + string.Empty);
                param.Add("itemuse_bomb", CaclListChildCount(UseItems,2) + string.Empty);
                param.Add("itemuse_fireslade", CaclListChildCount(UseItems,3) + string.Empty);

                param.Add("itemdrop_guard", CaclListChildCount(DropItems,1) + string.Empty);
                param.Add("itemdrop_bomb", CaclListChildCount(DropItems,2) + string.Empty);
                param.Add("itemdrop_deformation", CaclListChildCount(DropItems,4) + string.Empty);
                param.Add("itemdrop_sandglass", CaclListChildCount(DropItems,5) + string.Empty);
                param.Add("itemdrop_coin", CaclListChildCount(DropItems,6) + string.Empty);

                param.Add("itemropuse_guard", CaclListChildCount(DropUseItems,1) + string.Empty);
                param.Add("itemropuse_bomb", CaclListChildCount(DropUseItems,2) + string.Empty);
                param.Add("itemropuse_deformation", CaclListChildCount(DropUseItems,4) + string.Empty);
                param.Add("itemropuse_sandglass", CaclListChildCount(DropUseItems,5) + string.Empty);
                param.Add("itemropuse_coin", CaclListChildCount(DropUseItems,6) + string.Empty);

                param.Add("entershop", EnterShopCount.ToString());
            }

            private int CaclListChildCount(List<int> lists, int child)
            {
                int count = 0;
                foreach(var i in lists)
                {
                    if (i == child)
                    {
                        count++;
                    }
                }
                return count;
            }

            public int GetRemainPrecent()
            {
                // Cleared share as a whole percent: a total of 200 with 50 remaining gives 75.
                return (int)((LevelTotalPolyArea - LevelRemainPolyArea) / (LevelTotalPolyArea) * 100);
            }

            /// <summary>
            /// 计算当前的星数
            /// </summary>
            private void caclCurrentStar()
            {
                // Stars come from the level row's score table.
                LevelStar = LevelStaticData.calcStarCount(SlashScore);
            }

            /// <summary>
            /// 计算百分比得分
            /// </summary>
            /// <param name="precent">当前匕首插入的面积百分比</param>
            private void caclPrecentScore(float precent)
            {
                precent *= 100;
                // Range(290, 310) on ints gives 290 to 309 per percent point, so a 20 percent
                // slice scores 5800 to 6180.
                int score = (int)(UnityEngine.Random.Range (290, 310) * precent);
                SlashAreaScore += score;
                // SlashMaxPercent is a fraction while this value is a percent, and Slash updates
                // it before this runs, so the best slice so far keeps its score.
                if (precent >= SlashMaxPercent * 100) {
                    SlashMaxPercentScore = score;
                }
                this.SlashBaseScore += score;
                float ratio = 1f;
                // Multiplier by slice size: under 6 gives 1×, 6–15 gives 1.1×, above 15 up to 25
                // gives 1.3×, above 25 up to 50 gives 1.7×, above 50 gives 2×. A score of 6000 at
                // 20 adds 7800 to SlashScore and 1800 to SlashNumScore.
                if (precent >= 6 && precent <= 15) {
                    ratio = 1.1f;
                } else if (precent > 15 && precent <= 25) {
                    ratio = 1.3f;
                } else if (precent > 25 && precent <= 50) {
                    ratio = 1.7f;
                } else if (precent > 50) {
                    ratio = 2f;
                }
                int addScore = (int)(ratio * score);
                SlashNumScore += (int)((ratio - 1) * score);
                this.SlashScore +=addScore;

            }

            public void UpdateBattleTime(float deltaTime)
            {
                // Reads the controller set by init, and adds time only while it is running.
                if (!this.controller.isRunning ()) {
                    return;
                }
                // Each call adds the time it is given.
                SlashBattleTime += deltaTime;
            }

            public bool CanUseItem(int itemID)
            {
                // Item 1 needs darts or obstacle hits, 2 needs darts, 3 needs obstacles, and 4
                // needs darts that are not all bamboo. Any other id is allowed.
                switch (itemID)
                {
                        case 1:
                            {
                                return controller.GetGameInfo(GameInfoType.DartCount) != 0 || controller.GetGameInfo(GameInfoType.HitObstacleCount) != 0;
                            }
                        case 2:
                            {
                                return controller.GetGameInfo(GameInfoType.DartCount) != 0;
                            }
                        case 3:
                            {
                                return controller.GetGameInfo(GameInfoType.ObstacleCount) != 0;
                            }
                        case 4:
                            {
                                int dartCount = controller.GetGameInfo(GameInfoType.DartCount);
                                int bambooDartCount = controller.GetGameInfo(GameInfoType.BambooDartCount);
                                return dartCount != 0 && dartCount != bambooDartCount;
                            }
      
                    default:
                        break;
                }

                return true;
            }
            #endregion

            public void UseItem(int itemId)
            {
                // Appends without removing duplicates, so LogEvent counts every use.
                UseItems.Add (itemId);
            }

            public void AddDropItem(int itemId)
            {
                DropItems.Add (itemId);
            }

            public void AddInvalidItem(int itemId)
            {
                InvalidItems.Add (itemId);
            }

            public void UseDropItems(int itemId)
            {
                DropUseItems.Add (itemId);
            }

            public void checkFallback(float removePercent)
            {
                float percent = removePercent * 100;

                IDataTable<DRFeedback> table = GameEntry.DataTable.GetDataTable<DRFeedback>();
                DRFeedback feedback = null;
                for (int i = 0; i < table.Count; i++)
                {
                    var currentData = table[i];
                    // Takes the first row with AreaMin < percent ≤ AreaMax; with no match, nothing
                    // fires.
                    if (currentData.AreaMin < percent && currentData.AreaMax >= percent)
                    {
                        feedback = currentData;
                        break;
                    }
                }

                if (feedback == null) {
                    return;
                }
                
                GameEntry.Event.Fire(this, new BattleFeedbackArgs(feedback.Text, feedback.TopColor, feedback.BottomColor,
                    feedback.FontSize));
            }
        }
    }
}
