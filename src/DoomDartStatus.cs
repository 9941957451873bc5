/// <summary>
/// State of a doom dart: Explode from its fuse running out until it bursts into its children.
/// </summary>
public enum DoomDartStatus
{
    Normal,
    Explode
}
