/// <summary>
/// Sound effects for the battle (implemented by SoundService).
/// </summary>
public interface ISoundService
{
    int PlaySound(string asset, bool loop = false);
}
