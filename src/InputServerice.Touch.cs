using HedgehogTeam.EasyTouch;
using UnityEngine;

public partial class InputServerice
{
    /// <summary>
    /// Tracks a new finger only while none is tracked. Its first position is also its last, so the
    /// swipe does not begin with a stroke from the far-away cleared point.
    /// </summary>
    private void OnTouchStart(Gesture gesture)
    {
        if (_fingerIndex != -1)
            return;
        _fingerIndex = gesture.fingerIndex;
        _curTouchState = TouchState.TouchStart;
        _curTouchPosition = ToWorld(gesture.position);
        _lastTouchPosition = _curTouchPosition;
    }

    /// <summary>
    /// Each frame the tracked finger is held, the position it had becomes the last one.
    /// </summary>
    private void OnTouchDown(Gesture gesture)
    {
        if (_fingerIndex != gesture.fingerIndex)
            return;
        _curTouchState = TouchState.TouchDown;
        _lastTouchPosition = _curTouchPosition;
        _curTouchPosition = ToWorld(gesture.position);
    }

    private Vector2 ToWorld(Vector2 screenPosition)
    {
        return Camera.main.ScreenToWorldPoint(screenPosition);
    }
}
