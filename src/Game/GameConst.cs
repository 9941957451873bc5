/*
 * Collects shared string names for UI, sounds and resources, plus a few runtime values. The const
 * strings are compiled into every caller, while the static fields are read when used and can be
 * reassigned at run time.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class GameConst
    {
        public const string UI = "ui";
        public const string Pop = "pop";
        public const string ResourceBar = "resourceBar";
        public const string Loading = "loading";
        public const string Msg = "msg";

        /// <summary>
        /// Formatting Constant.Setting.SoundGroupMuted with Sound_Music or Sound_Sound yields
        /// Setting.MusicMuted or Setting.UISoundMuted, the same strings as
        /// Constant.Setting.MusicMuted and UISoundMuted, so both routes reach one key.
        /// </summary>
        public const string Sound_Music = "Music";
        public const string Sound_Sound = "UISound";
        public const string Sound_Effect_UI_Button = "Effect_UI_Button";
        public const string Sound_Effect_UI_PanelOut = "Effect_UI_PanelOut";
        public const string Sound_Effect_UI_PanelIn = "Effect_UI_PanelIn";
        public const string Sound_Effect_UI_Star = "Effect_UI_Star";
        public const string Sound_Effect_UI_Number = "Effect_UI_Number";
        public const string Sound_Effect_UI_Success = "Effect_UI_Success";
        public const string Sound_Effect_UI_Failure = "Effect_UI_Failure";

        /// <summary>
        /// 死亡粒子
        /// </summary>
        public const string Sound_Effect_Battle_DeathParticle = "Effect_Battle_DeathParticle";

        /// <summary>
        /// 大厅背景音乐
        /// </summary>
        public const string Sound_Music_ChooseLevel = "Music_ChooseLevel";
        /// <summary>
        /// 关卡背景音乐
        /// </summary>
        public const string Sound_Music_GamePlay = "Music_GamePlay";

        /// <summary>
        /// 获取水晶特效音效
        /// </summary>
        public const string Sound_Effect_UI_GetCoin = "Effect_UI_GetCoin";
        /// <summary>
        /// 游戏开始音效
        /// </summary>
        public const string Sound_Effect_UI_GameStart = "Effect_UI_GameStart";
        /// <summary>
        /// 新纪录音效
        /// </summary>
        public const string Sound_Effect_UI_Newrecord = "Effect_UI_Newrecord";
        /// <summary>
        /// 阶段完成时音效
        /// </summary>
        public const string Sound_Effect_UI_StageFinish = "Effect_UI_StageFinish";
        /// <summary>
        /// 阶段完成后 泡泡飞向精灵后
        /// </summary>
        public const string Sound_Effect_UI_StageFinish_Clear = "Effect_UI_StageFinish_Clear";
        /// <summary>
        /// 星星弹出时音效
        /// </summary>
        public const string Sound_Effect_UI_StageFinish_Star = "Effect_UI_StageFinish_Star";
        /// <summary>
        /// 获取钻石水晶时音效
        /// </summary>
        public const string Sound_Effect_UI_Stagefinish_getreward = "Effect_UI_Stagefinish_getreward";
        /// <summary>
        /// 获取奖励时弹出粒子
        /// </summary>
        public const string Sound_Effect_UI_RewardParticle = "Effect_UI_RewardParticle";
        /// <summary>
        /// 宝箱打开后奖励面板弹出音效
        /// </summary>
        public const string Sound_Effect_UI_StageReward_RewardShow = "Effect_UI_StageReward_RewardShow";
        /// <summary>
        /// 宝箱打开后音效
        /// </summary>
        public const string Sound_Effect_UI_StageReward_GiftShow = "Effect_UI_StageReward_GiftShow";
        /// <summary>
        /// 点击宝箱后发出的声音
        /// </summary>
        public const string Sound_Effect_UI_StageReward_Tap = "Effect_UI_StageReward_Tap";
        /// <summary>
        /// 对勾发出的音效
        /// </summary>
        public const string Sound_Effect_UI_Check = "Effect_UI_Check";
        /// <summary>
        /// 减号发出的音效
        /// </summary>
        public const string Sound_Effect_UI_Cross = "Effect_UI_Cross";

        public const string CommonPNG = "CommonUI";
        public const string ScenePNG001 = "Scene001";

        /// <summary>
        /// A format string with one slot: string.Format with CommonPNG gives
        /// Assets/Game/Sources/UI/Generate/CommonUI.asset. It is static rather than const, so code
        /// can change it at run time.
        /// </summary>
        public static string ResourceInfosFilePath = "Assets/Game/Sources/UI/Generate/{0}.asset";

        /// <summary>
        /// Built once, when GameConst's static fields are initialised, from
        /// Application.streamingAssetsPath; the suffix always names the android folder, whatever
        /// platform is running.
        /// </summary>
        public static string DataTablePath = Application.streamingAssetsPath + "/android/asset/datatable.dat";

        /// <summary>
        /// PlayerZOrder and MaxFailedTimes are plain static fields rather than const, so a value
        /// assigned at run time is what every later read sees.
        /// </summary>
        public static float PlayerZOrder = -2.8f;

        public static int MaxFailedTimes = 3;
    }
}
