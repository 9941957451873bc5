/// <summary>
/// How far the extra gold of a level has been raised by videos: none, doubled, or the most (gold × 2^state).
/// </summary>
public enum ExtraRewardState
{
    None,
    Double,
    Max
}
