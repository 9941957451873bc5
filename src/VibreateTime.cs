/// <summary>
/// Vibration lengths in seconds.
/// </summary>
public static class VibreateTime
{
    public const float LightVibrateTime = 0.1f;
    public const float MediumVibrateTime = 0.2f;
}
