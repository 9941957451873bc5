/// <summary>
/// Whether a timed-hurt obstacle is harmless or hurting.
/// </summary>
public enum ObstacleStatus
{
    Normal,
    Hurt
}
