using UnityEngine;

/// <summary>
/// A hint to draw: a line from Start to End (or a mark at Start) of the given kind.
/// </summary>
public struct TipsInfo
{
    public Vector2 Start;
    public Vector2 End;
    public TipsType ShowType;

    public TipsInfo(Vector2 start, Vector2 end, TipsType type)
    {
        Start = start;
        End = end;
        ShowType = type;
    }
}
