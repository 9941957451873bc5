/*
 * Forwards play and stop requests to GameSoundManager's UI sound player, returning its serial id
 * or stop result.
 */
using GameSlash;

public class SoundService : ISoundService
{
    public SoundService()
    {
    }

    public int PlaySound(string asset, bool loop = false)
    {
        return GameSoundManager.Instance.PlayUISound(asset, loop);
    }

    public bool StopSound(int serialId)
    {
        return GameSoundManager.Instance.CloseSound(serialId);
    }
}
