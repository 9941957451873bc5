/// <summary>
/// Depths of battle objects; smaller z is nearer the camera (pieces sit at -2, rewards at -2.5
/// and the player's trail at GameConst.PlayerZOrder, -2.8).
/// </summary>
public static class ZCollection
{
    public const float ObstcaleZ = -1f;
    public const float EffectZ = -3f;
}
