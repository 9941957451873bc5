/// <summary>
/// Strength of a vibration, mapped to the haptic impact types.
/// </summary>
public enum Impact
{
    Light,
    Medium,
    Heavy
}
