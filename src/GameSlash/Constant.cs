/*
 * Groups fixed names into nested static classes: Unity layer names and ids, save-data keys, ad and
 * statistics strings, item keys and setting keys. Several keys are format strings with one {0}
 * slot. Layer ids and save keys are static readonly and set at type initialisation; the rest are
 * const and compiled into callers.
 */
using UnityEngine;

namespace GameSlash
{
    public static class Constant
    {
        public static class Layer
        {
            public const string DefaultLayerName = "Default";
            public const string UILayerName = "UI";
            public const string TargetableObjectLayerName = "Targetable Object";

            /// <summary>
            /// NameToLayer runs once, when Layer's static fields are first initialised; Unity
            /// returns -1 for a layer name the project does not define, so these ids can be -1.
            /// </summary>
            public static readonly int DefaultLayerId = LayerMask.NameToLayer("Default");
            public static readonly int UILayerId = LayerMask.NameToLayer("UI");
            public static readonly int TargetableObjectLayerId = LayerMask.NameToLayer("Targetable Object");
        }

        public static class SaveData
        {
            public static readonly string EncodePassword = "ENCODE_PASSWORD_PLACEHOLDER";
            public static readonly string ParamDataVersion = "params.data_version";    //存档数据版本
            public static readonly string ParamOpenLevelNum = "params.open_level_num";   //开启的关卡个数
            public static readonly string ParamMaxLevelID = "params.open_max_level_id";      //通过的最大关卡ID
            public static readonly string ParamTotalGetStarts = "params.total_get_starts";   //获取总星星数
            /// <summary>
            /// Format strings: string.Format(LevelData, 5) gives level_5, and ParamItem or
            /// ParamMoneyUnlockPhase with 2 give params.Item_2 and params.PhaseUnlock_2.
            /// </summary>
            public static readonly string LevelData = "level_{0}";                          //每个关卡的存档数据
            public static readonly string Param = "Params";   //玩家数据表格存档
            public static readonly string LevelPhase = "params.LevelPhase";       //关卡阶段存档

            /// <summary>
            /// These keys differ from LevelPhase and the level_{0} pattern, so data stored under
            /// one set is not found under the other.
            /// </summary>
            public static readonly string NewLevelPhase = "params.LevelPhaseSaveData";       //关卡阶段存档
            public static readonly string NewLevelData = "params.LevelData";       //所有关卡数据

            public static readonly string Gold = "params.Gold";       //水晶
            public static readonly string ParamItem = "params.Item_{0}";     //道具
            public static readonly string ParamMoneyUnlockPhase = "params.PhaseUnlock_{0}";  //钱解锁阶段

            public static readonly string UserId = "UserId";                                //玩家Id

            /// <summary>
            /// DataVersion is an int among string keys; being static readonly, callers read its
            /// current value rather than a copy compiled into them.
            /// </summary>
            public static readonly int DataVersion = 1;
            public static readonly string DataVersionKey = "version";
            public static readonly string SettingKey = "setting";
            public static readonly string LevelsKey = "levels";
            public static readonly string LevelPhasesKey = "phases";
            public static readonly string TutorialKey = "tutorial";
            public static readonly string SliceEffect = "siceeffect";
            public static readonly string SubADService = "noad";
        }

        public static class AD
        {
            public const string COIN = "coin";
            public const string LEVEL = "level";
            public const string STAR = "star";
            public const string GUARD = "guard";
            public const string BOMB = "bomb";
            public const string FIRESLADE = "fireslade";
            /// <summary>
            /// STAGE_STAR takes one argument, so formatting it with 3 gives stage_star_3; the other
            /// AD constants are used as they stand.
            /// </summary>
            public const string STAGE_STAR = "stage_star_{0}";
            public const string Statistics_Guide = "user_guide";
            public const string Statistics_StagePass = "stage_pass";
            public const string Statistics_NOADs = "click_iap";
            public const string Statistics_VideoADs = "active_rewardvideo";
            public const string Statistics_InsertADs = "active_interstitial";
            public const string Statistics_LevelEnter = "level_enter";
            public const string Statistics_LevelComplete = "level_complete";
        }

        public static class Items
        {
            /// <summary>
            /// Formats to a key distinct from SaveData.ParamItem: for id 2 this gives Item.num_2,
            /// while ParamItem gives params.Item_2.
            /// </summary>
            public const string ItemNumber = "Item.num_{0}";
        }

        public static class Setting
        {
            public const string Language = "Setting.Language";
            public const string QualityLevel = "Setting.QualityLevel";
            /// <summary>
            /// These take a group name: Music gives Setting.MusicMuted and Setting.MusicVolume, the
            /// same strings as MusicMuted and MusicVolume below, and UISound gives the UISound
            /// pair.
            /// </summary>
            public const string SoundGroupMuted = "Setting.{0}Muted";
            public const string SoundGroupVolume = "Setting.{0}Volume";
            public const string MusicMuted = "Setting.MusicMuted";
            public const string MusicVolume = "Setting.MusicVolume";
            public const string SoundMuted = "Setting.SoundMuted";
            public const string VibrateMuted = "Setting.VibrateMuted";
            public const string SoundVolume = "Setting.SoundVolume";
            public const string UISoundMuted = "Setting.UISoundMuted";
            public const string UISoundVolume = "Setting.UISoundVolume";
            public const string Notification = "Setting.Notification";
            public const string Ad = "Setting.Ad";

            /// <summary>
            /// 去除广告在线商品ID
            /// </summary>
            public const string AdSubProductId = "happy.slicego.coins.0.99";
            public const string Mail = "help@mail.example";
        }
    }
}
