/// <summary>
/// Counts the battle controller reports through GetGameInfo.
/// </summary>
public enum GameInfoType
{
    DartCount,
    BambooDartCount,
    FrozenDartCount,
    ObstacleCount,
    HitObstacleCount
}
