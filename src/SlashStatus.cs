/// <summary>
/// Whether a swipe is cutting right now.
/// </summary>
public enum SlashStatus
{
    Normal,
    Slashing
}
