/*
 * Defines the saved shape of one level's results, a map from level id to those results, and
 * per-phase stars, reward and unlock flags grouped in a map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSlash
{
    public class LevelData
    {
        [SerializeField]
        public int id { get; set; }
        [SerializeField]
        public int bestTime { get; set; }
        [SerializeField]
        public int maxScore { get; set; }
        [SerializeField]
        public int maxStars { get; set; }
        [SerializeField]
        public int minSlashNum { get; set; }
        [SerializeField]
        public float maxSlashPercent { get; set; }
        /// <summary>
        /// 当前存储水晶数量
        /// </summary>
        [SerializeField]
        public float dropdownCoinCount { get; set; }
        /// <summary>
        /// 当前是否可以领取奖励
        /// </summary>
        [SerializeField]
        public int IsGetExtraReward { get; set; }
    }

    public class LevelSaveData
    {
        /// <summary>
        /// LevelDatas starts as an empty dictionary, whereas LevelPhaseSaveData.phaseData starts
        /// null, so only the latter needs a null check before use.
        /// </summary>
        [SerializeField]
        public Dictionary<int, LevelData> LevelDatas = new Dictionary<int, LevelData>();
    }

    public class PhaseSaveData
    {
        /// <summary>
        /// A new PhaseSaveData starts with Stars at 0 and both flags false.
        /// </summary>
        [SerializeField]
        public int Stars = 0;
        [SerializeField]
        public bool IsReward = false;
        [SerializeField]
        public bool IsUnlock = false;
    }
    public class LevelPhaseSaveData
    {

        [SerializeField]
        public Dictionary<int, PhaseSaveData> phaseData { get; set; }
    }
}
