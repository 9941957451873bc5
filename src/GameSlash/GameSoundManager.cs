using Game;

namespace GameSlash
{
    /// <summary>
    /// Plays the music, one piece at a time and looping, and the UI and battle sounds.
    /// </summary>
    public class GameSoundManager
    {
        public static readonly GameSoundManager Instance = new GameSoundManager();

        private int m_MusicSerialId;

        private GameSoundManager()
        {
        }

        /// <summary>
        /// Stops the music that plays, if any.
        /// </summary>
        public void PlayMusic(string asset)
        {
            GameEntry.Sound.StopSound(m_MusicSerialId);
            m_MusicSerialId = GameEntry.Sound.PlaySound(asset, GameConst.Sound_Music, true);
        }

        /// <summary>
        /// Returns the sound's serial id, by which CloseSound stops it.
        /// </summary>
        public int PlayUISound(string asset, bool loop = false)
        {
            return GameEntry.Sound.PlaySound(asset, GameConst.Sound_Sound, loop);
        }

        public bool CloseSound(int serialId)
        {
            return GameEntry.Sound.StopSound(serialId);
        }
    }
}
