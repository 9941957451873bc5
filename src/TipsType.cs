/// <summary>
/// Which hint GameInfoView draws for a TipsInfo.
/// </summary>
public enum TipsType
{
    SlashRay,
    SlashRay_Power,
    Waringline,
    DotRay = Waringline,
    DeadDart
}
