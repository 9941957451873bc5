using UnityGameFramework.Runtime;

namespace GameSlash
{
    /// <summary>
    /// 声音组件扩展
    /// </summary>
    public static class SoundExtension
    {
        /// <summary>
        /// Mutes or unmutes every sound of the group; a group the scene does not have is left alone.
        /// </summary>
        public static void Mute(this SoundComponent soundComponent, string soundGroupName, bool mute)
        {
            SoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            if (soundGroup != null)
            {
                soundGroup.Mute = mute;
            }
        }
    }
}
