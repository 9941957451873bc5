using UnityEngine;

/// <summary>
/// The tracked finger's world position now and in the previous frame, and its state (implemented by
/// InputServerice).
/// </summary>
public interface IInputService
{
    Vector2 CurPos { get; }
    Vector2 LastPos { get; }
    TouchState CurTouchState { get; }
}
