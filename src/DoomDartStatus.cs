/// <summary>
/// State of a doom dart.
/// </summary>
public enum DoomDartStatus
{
    Normal
}
