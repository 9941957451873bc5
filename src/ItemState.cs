/// <summary>
/// Life of a used item: its view has finished showing it, then it runs, then it is destroyed.
/// </summary>
public enum ItemState
{
    ItemViewCallOver,
    ItemRun,
    ItemDestroy
}
