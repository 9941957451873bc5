/// <summary>
/// Messages from the battle to the interface, carried by GameToViewEvent.
/// </summary>
public enum GameToViewInfo
{
    PowerOn,
    PowerOff
}
