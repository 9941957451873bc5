/// <summary>
/// How an entity was destroyed; views pick their exit animation from it.
/// </summary>
public enum DestroyType
{
    NormalDestroy,
    BombDestroy,
    ItemDestroy
}
