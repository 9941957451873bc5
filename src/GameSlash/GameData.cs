/*
 * Declares plain data classes for saved game state: CommonData holds a gold count, one level's
 * best results and a phase map, while GameData holds settings backed by UniRx reactive switches
 * plus per-level and per-phase counters. CommonData.ParamData and CommonData.LevelSaveData share
 * simple names with top-level GameSlash types, so references must say which one they mean.
 */
using GameFramework.DataTable;
using GameFramework.Event;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace GameSlash
{
    public static class CommonData
    {
        public class ParamData
        {
            public int Gold { get; set; }
        }

        /// <summary>
        /// 用于本地和服务器的单个关卡数据
        /// </summary>
        public class LevelSaveData
        {
            public int id { get; set; }
            public int bestTime { get; set; }
            public int maxScore { get; set; }
            public int maxStars { get; set; }
            public int minSlashNum { get; set; }
            public float maxSlashPercent { get; set; }
        }

        public class LevelSavePhaseData
        {
            /// <summary>
            /// phaseData has no initializer, so it stays null until a caller or deserializer
            /// assigns a dictionary.
            /// </summary>
            public Dictionary<int, int> phaseData { get; set; }
        }
    }

    public class GameData
    {
        public class Setting
        {
            [SerializeField]
            public string SelectLanguage;
            [SerializeField]
            public int PlayDay;
            [SerializeField]
            public int PlayTime;
            [SerializeField]
            public string PrePlayDay;
            /// <summary>
            /// Each bool property reads and writes the Value of its reactive field, so code
            /// subscribed to these fields sees changes made through the properties; each field
            /// starts as a new BoolReactiveProperty, so a fresh Setting reports all four switches
            /// as false.
            /// </summary>
            [NonSerialized]
            public BoolReactiveProperty _SwitchVibrate = new BoolReactiveProperty();
            [SerializeField]
            public bool isOpenVibrate
            {
                get { return _SwitchVibrate.Value; }
                set { _SwitchVibrate.Value = value; }
            }
            [NonSerialized]
            public BoolReactiveProperty _SwitchMuteMusic = new BoolReactiveProperty();
            [SerializeField]
            public bool isMuteMusic
            {
                get { return _SwitchMuteMusic.Value; }
                set { _SwitchMuteMusic.Value = value; }
            }
            [NonSerialized]
            public BoolReactiveProperty _SwitchMuteSound = new BoolReactiveProperty();
            [SerializeField]
            public bool isMuteSound
            {
                get { return _SwitchMuteSound.Value; }
                set { _SwitchMuteSound.Value = value; }
            }
            [NonSerialized]
            public BoolReactiveProperty _SwitchNotification = new BoolReactiveProperty();
            [SerializeField]
            public bool isOpenNotification
            {
                get { return _SwitchNotification.Value; }
                set { _SwitchNotification.Value = value; }
            }
        }

        public class Level
        {
            [SerializeField]
            public int id = 0;
            [SerializeField]
            public int playTimes = 0;
            [SerializeField]
            public int passTimes = 0;
            [SerializeField]
            public int faliedTimes = 0;
            [SerializeField]
            public int minSliceTimes = 0;
            [SerializeField]
            public int maxStarCount = 0;
            [SerializeField]
            public bool isJumpOver = false;

            /// <summary>
            /// A level counts as passed when it was jumped over or cleared at least once; passTimes
            /// 0 with isJumpOver true returns true, and failure and star counts play no part.
            /// </summary>
            public bool HasPass()
            {
                return isJumpOver || passTimes > 0;
            }
        }

        /// <summary>
        /// All counters start at 0 and hasPass at false, so a new LevelPhase reads as an untouched
        /// phase.
        /// </summary>
        public class LevelPhase
        {
            [SerializeField]
            public int id = 0;
            [SerializeField]
            public bool hasPass = false;
            [SerializeField]
            public int repeatTimes = 0;
            [SerializeField]
            public int videoADTimes = 0;
            [SerializeField]
            public int insetADTimes = 0;
        }
    }
}
