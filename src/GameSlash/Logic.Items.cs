/*
 * Keeps two kinds of item counts. Permanent counts live only in memory; saved counts mirror
 * SaveData under "Item.num_{id}". Also wraps DRItems lookups, and rolls the coin amount of a coin
 * drop from the level in play and adds it to gold.
 */
using System.Collections.Generic;
using Entitas;
using static GameSlash.GameData;
using GameSlash.Utility;
using GameFramework.DataTable;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Items
        {
            /// <summary>
            /// Held in memory only, never saved here; CleanPermanentItem empties it.
            /// </summary>
            public static Dictionary<int, int> mPermanentItemCountDict = new Dictionary<int, int>();
            /// <summary>
            /// Cache of saved counts, filled by InitSaveItemData and updated by SaveItemNum.
            /// </summary>
            public static Dictionary<int, int> mSaveItemData = new Dictionary<int, int>();

            public static bool IsPermanentItemEnough(int itemId)
            {
                return GetPermanentItemCount(itemId) > 0;
            }

            public static bool UsePermanentItem(int itemId, int count)
            {
                if (IsPermanentItemEnough(itemId))
                {
                    mPermanentItemCountDict[itemId] = count;
                    return true;
                }
                return false;
            }

            public static void AddPermanentItemCount(int itemId)
            {
                // Adds one, and an id not yet present starts at 1.
                if (mPermanentItemCountDict.ContainsKey(itemId))
                {
                    mPermanentItemCountDict[itemId]++;
                }
                else
                {
                    mPermanentItemCountDict.Add(itemId, 1);
                }
            }

            public static int GetPermanentItemCount(int itemId)
            {
                if (mPermanentItemCountDict.ContainsKey(itemId))
                {
                    return mPermanentItemCountDict[itemId];
                }
                return 0;
            }

            public static void CleanPermanentItem()
            {
                mPermanentItemCountDict.Clear();
            }

            public static DRItems[] GetDrItems()
            {
                return GameEntry.DataTable.GetDataTable<DRItems>().GetAllDataRows();
            }

            public static DRItems GetDrItems(int id)
            {
                return GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
            }

            public static List<DRItems> GetFixedDrItems()
            {
                var items = GameEntry.DataTable.GetDataTable<DRItems>().GetEnumerator();
                var fixedItems = new List<DRItems>();
                // Walks the table in order and keeps rows with IsFixed above zero.
                while (items.MoveNext())
                {
                    if (items.Current.IsFixed > 0)
                    {
                        fixedItems.Add(items.Current);
                    }
                }

                return fixedItems;
            }

            public static string GetItemName(int id)
            {
                var dr = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
                if (dr != null)
                {
                    return dr.Name;
                }

                return string.Empty;
            }

            public static bool IsUnlockItem(int id)
            {
                var dr = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
                // Unlocked once the highest unlocked level reaches the row's Unlock: Unlock 10
                // with MaxLevelId 10 gives true, with 9 gives false.
                if (Logic.Common.MaxLevelId < dr.Unlock)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            public static int GetTime(int id)
            {
                var dr = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
                if (dr != null)
                {
                    return dr.Time;
                }

                // -1 when the id has no row.
                return -1;
            }

            /// <summary>
            /// Run once: on a second call the keys already exist and Dictionary.Add throws.
            /// </summary>
            public static void InitSaveItemData()
            {
                var drItems = GetDrItems();
                for (int i = 0; i < drItems.Length; i++)
                {
                    string save = string.Format("Item.num_{0}", drItems[i].Id);
                    if (SaveData.instance.KeyExists(save))
                    {
                        int value = SaveData.instance.Load<int>(save);
                        mSaveItemData.Add(drItems[i].Id, value);
                    }
                }
            }

            public static int GetItemNum(int id)
            {
                if (mSaveItemData.ContainsKey(id))
                {
                    return mSaveItemData[id];
                }

                return 0;
            }

            public static void SaveItemNum(int id, int num)
            {
                // Ids 1 to 3 also update a user property. The count is then saved and cached, so
                // GetItemNum returns it without reading the save.
                if (id == 1)
                {
                    GameEntry.Sdk.SetUserProperty("guard", num.ToString());
                }
                else if (id == 2)
                {
                    GameEntry.Sdk.SetUserProperty("bomb", num.ToString());
                }
                else if (id == 3)
                {
                    GameEntry.Sdk.SetUserProperty("fireslade", num.ToString());
                }
                SaveData.instance.Save<int>(string.Format("Item.num_{0}", id), num);
                if (mSaveItemData.ContainsKey(id))
                {
                    mSaveItemData[id] = num;
                }
                else
                {
                    mSaveItemData.Add(id, num);
                }

            }

            public static int CreateCoinItemNumber(DRItems item)
            {
                int levelId = Logic.Statistics.instance.LevelData.id;
                int minCount = 0;
                int maxCount = 0;

                // The range depends on the level in play from Statistics.instance.LevelData, so
                // Statistics.init must have run. Ids of 0 or below fall in the first band.
                if (levelId <= 50)
                {
                    minCount = 1;
                    maxCount = 5;
                }
                else if (levelId >= 51 && levelId <= 100)
                {
                    minCount = 1;
                    maxCount = 10;
                }
                else if (levelId >= 101 && levelId <= 150)
                {
                    minCount = 5;
                    maxCount = 15;
                }
                else if (levelId >= 151 && levelId <= 200)
                {
                    minCount = 5;
                    maxCount = 20;
                }
                else if (levelId >= 201 && levelId <= 300)
                {
                    minCount = 10;
                    maxCount = 20;
                }
                else if (levelId >= 301)
                {
                    minCount = 10;
                    maxCount = 25;
                }

                // Range's integer max is exclusive, so +1 includes maxCount: level 120 rolls 5 to
                // 15. The gold is added here as well as returned.
                int itemNumber = UnityEngine.Random.Range(minCount, maxCount + 1);
                Logic.Common.UpdateGold(itemNumber);

                return itemNumber;
            }
        }
    }
}
