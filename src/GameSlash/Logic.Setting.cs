/*
 * Reads and writes player settings as single SaveData entries under fixed "Setting." keys. Flags
 * are stored as the ints 1 or 0 and the language as a string. Every setter saves at once; nothing
 * is cached here.
 */
using Entitas;
using static GameSlash.GameData;
using GameSlash.Utility;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Setting
        {
            /// <summary>
            /// 是否是通知打开
            /// </summary>
            /// <returns></returns>
            public static bool IsNotificationOn()
            {
                // A missing key reads as 1, so notifications count as on until CloseNotification
                // runs.
                return SaveData.instance.Load<int>("Setting.Notification", 1) == 1;
            }

            /// <summary>
            /// 是否打开震动通知
            /// </summary>
            public static void OpenNotification()
            {
                SaveData.instance.Save<int>("Setting.Notification", 1);
            }

            /// <summary>
            /// 是否关闭震动通知
            /// </summary>
            public static void CloseNotification()
            {
                SaveData.instance.Save<int>("Setting.Notification", 0);
            }

            /// <summary>
            /// 判断音效是否静音
            /// </summary>
            /// <returns></returns>
            public static bool IsSoundOn()
            {
                // True when the stored value is above 0. This Load passes no default, unlike the
                // notification and vibrate reads.
                return SaveData.instance.Load<int>("Setting.SoundMuted") > 0;
            }

            /// <summary>
            /// 打开音效静音
            /// </summary>
            public static void OpenSound()
            {
                SaveData.instance.Save<int>("Setting.SoundMuted", 1);
            }

            /// <summary>
            /// 关闭音效静音
            /// </summary>
            public static void CloseSound()
            {
                SaveData.instance.Save<int>("Setting.SoundMuted", 0);
            }

            /// <summary>
            /// 判断背景音质是否是静音状态
            /// </summary>
            /// <returns></returns>
            public static bool IsMusicOn()
            {
                // Same rule as the sound flag, under its own key.
                return SaveData.instance.Load<int>("Setting.MusicMuted") > 0;
            }

            /// <summary>
            /// 打开背景音乐
            /// </summary>
            public static void OpenMusic()
            {
                SaveData.instance.Save<int>("Setting.MusicMuted", 1);
            }

            /// <summary>
            /// 关闭背景音乐
            /// </summary>
            public static void CloseMusic()
            {
                SaveData.instance.Save<int>("Setting.MusicMuted", 0);
            }

            public static bool IsVibrateOn()
            {
                // Default 1, so vibration counts as on until CloseVibrate runs.
                return SaveData.instance.Load<int>("Setting.VibrateMuted", 1) > 0;
            }

            public static void OpenVibrate()
            {
                SaveData.instance.Save<int>("Setting.VibrateMuted", 1);
            }

            public static void CloseVibrate()
            {
                SaveData.instance.Save<int>("Setting.VibrateMuted", 0);
            }

            /// <summary>
            /// 获取玩家使用的语言
            /// </summary>
            public static string GetLanguage()
            {
                // "English" when no language was saved.
                if (SaveData.instance.KeyExists("Setting.Language"))
                {
                    return SaveData.instance.Load<string>("Setting.Language");
                }
                return "English";
            }

            /// <summary>
            /// 设置玩家现在使用的语言
            /// </summary>
            /// <param name="language"></param>
            public static void SaveLanguage(string language)
            {
                SaveData.instance.Save<string>("Setting.Language", language);
            }
            /// <summary>
            /// 判断此key是否存在
            /// </summary>
            /// <returns></returns>
            public static bool IsExistsAdKey()
            {
                // Lets callers tell a value never set from a stored 0, which IsSubAd cannot do.
                return SaveData.instance.KeyExists("Setting.Ad");
            }

            /// <summary>
            /// 判断是否已经订购广告
            /// </summary>
            /// <returns></returns>
            public static bool IsSubAd()
            {
                return SaveData.instance.Load<int>("Setting.Ad") > 0;
            }

            /// <summary>
            /// 订阅或取消订阅
            /// </summary>
            /// <returns></returns>
            public static void SaveSubAd(bool isSub)
            {
               // true saves 1 and false saves 0; IsSubAd reads any value above 0 as subscribed.
               SaveData.instance.Save<int>("Setting.Ad", isSub ? 1 : 0);
            }
        }
    }
}
