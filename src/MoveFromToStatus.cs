/// <summary>
/// Direction along a path: From walks toward the last point, To walks back toward the first.
/// </summary>
public enum MoveFromToStatus
{
    From,
    To
}
