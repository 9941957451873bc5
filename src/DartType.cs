/// <summary>
/// The Type column of the darts table (0 is a plain dart). Types above 5 are spawned during play
/// and are preloaded for every level.
/// </summary>
public enum DartType
{
    Doom = 1,
    Dragon,
    Path,
    Fession,
    BOMB_NO_LIMIT,
    DoomChild,
    DragonChild,
    FessionChild,
    BOMB_HP
}
