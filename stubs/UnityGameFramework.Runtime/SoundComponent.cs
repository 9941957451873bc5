// Stand-in for UnityGameFramework's SoundComponent: sound groups with mute and volume, and sound ids; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class SoundComponent : GameFrameworkComponent
    {
        [SerializeField]
        private string[] m_SoundGroupNames = null;

        private readonly Dictionary<string, SoundGroup> m_Groups = new Dictionary<string, SoundGroup>();
        private readonly HashSet<int> m_Looping = new HashSet<int>();
        private int m_Serial;

        private void Start()
        {
            foreach (string groupName in m_SoundGroupNames)
            {
                m_Groups.Add(groupName, new SoundGroup(groupName));
            }
        }

        public SoundGroup GetSoundGroup(string soundGroupName)
        {
            return m_Groups.TryGetValue(soundGroupName, out SoundGroup soundGroup) ? soundGroup : null;
        }

        /// <summary>
        /// Starts a sound in the group and returns its serial id. With no sound to hear, a sound that does not
        /// loop ends at once; a looping one plays until StopSound.
        /// </summary>
        public int PlaySound(string soundAssetName, string soundGroupName, bool loop = false)
        {
            int serialId = ++m_Serial;
            SoundGroup group = GetSoundGroup(soundGroupName);
            GameFramework.Log.Info("Play sound '{0}' in group '{1}'{2}{3}.", soundAssetName, soundGroupName, loop ? ", looping" : "",
                group != null && group.Mute ? ", muted" : "");
            if (loop)
            {
                m_Looping.Add(serialId);
            }

            return serialId;
        }

        /// <summary>Stops a playing sound; false if it is not playing.</summary>
        public bool StopSound(int serialId)
        {
            return m_Looping.Remove(serialId);
        }
    }

    public sealed class SoundGroup
    {
        private bool m_Mute;

        internal SoundGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>A muted group's sounds play unheard; a change is logged.</summary>
        public bool Mute
        {
            get
            {
                return m_Mute;
            }
            set
            {
                if (m_Mute != value)
                {
                    GameFramework.Log.Info("Sound group '{0}' {1}.", Name, value ? "muted" : "unmuted");
                }

                m_Mute = value;
            }
        }
        public float Volume { get; set; } = 1f;
    }
}
