using UniRx;
using UnityEngine;

/// <summary>
/// A used item's run state. It is a value that is copied and written back; every copy shares
/// RemainCD, the share of the duration still left (1 down to 0), which follows DurationTime.
/// </summary>
public struct ItemInfo
{
    public int ID;
    public ItemState State;
    public float Duration;
    public FloatReactiveProperty RemainCD;
    private float _durationTime;

    public ItemInfo(int itemId, int duration)
    {
        ID = itemId;
        State = ItemState.ItemViewCallOver;
        Duration = duration;
        RemainCD = new FloatReactiveProperty(1f);
        _durationTime = 0;
    }

    public float DurationTime
    {
        get { return _durationTime; }
        set
        {
            _durationTime = value;
            RemainCD.Value = Duration > 0 ? Mathf.Clamp01(1f - value / Duration) : 0f;
        }
    }
}
