/*
 * Tracks the selected slice effect and the newest effect unlocked by total best stars across level
 * records. CheckUnlockSlice compares the current unlock with SliceId. SaveNewUnlock stores the new
 * id and flags it as new in PlayerPrefs, using the id as the key.
 */
using System.Linq;
using Entitas;
using static GameSlash.GameData;
using UnityEngine;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class GameSliceEffect
        {
            public static bool isUnLockNew
            {
                get
                {
                    // Example: SliceId 3 reads the key "3". Id 1 never counts as new.
                    return SliceId > 1 && PlayerPrefs.GetInt(string.Format("{0}", SliceId)) > 0;
                }
            }
            public static int CurrentSliceEffect
            {
                get
                {
                    return Data.SliceEffect;
                }
            }

            private static bool isInit;
            public static int SliceId = 0;

            public static void Init()
            {
                if (isInit)
                {
                    return;
                }

                int totalStarSum = Data.Levels.Values.ToArray().Sum((level) => { return level.maxStarCount; });

                // Takes the last table row whose UnlockStars is at most the total, so row order
                // decides. LINQ Last throws if no row matches.
                SliceId = GameEntry.DataTable.GetDataTable<DRSliceEffect>().GetAllDataRows().Last((p) => { return p.UnlockStars <= totalStarSum; }).Id;
            }

            public static void UpdateSliceEffect(int id)
            {
                Data.SliceEffect = id;
                GameEntry.Sdk.SetUserProperty("knife_id", id.ToString());
            }

            public static int CheckUnlockSlice()
            {
                int totalStarSum = Data.Levels.Values.ToArray().Sum((level) => { return level.maxStarCount; });

                int id = GameEntry.DataTable.GetDataTable<DRSliceEffect>().GetAllDataRows().Last((p) => { return p.UnlockStars <= totalStarSum; }).Id;

                // Returns the newer id only when it is above SliceId, else 0.
                if (id > SliceId)
                {
                    return id;
                }

                return 0;
            }

            public static void SaveNewUnlock(int id)
            {
                SliceId = id;
                PlayerPrefs.SetInt(string.Format("{0}", SliceId), 1);
            }

            public static void CancelNewUnlock()
            {
                PlayerPrefs.SetInt(string.Format("{0}", SliceId), 0);
            }
        }
    }
}
