/*
 * Tracks one EasyTouch finger as a last and current position plus a touch state for IInputService
 * readers, and turns the EasyTouch subscriptions on and off from battle state notifications.
 * enable and disenable are guarded by isEnable, so handlers are never added or removed twice, and
 * both reset the tracked state.
 */
using Entitas;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public partial class InputServerice : AbsService, IInputService
{
    private Vector2 _lastTouchPosition;
    private Vector2 _curTouchPosition;
    private TouchState _curTouchState;
    private int _fingerIndex = -1;
    private bool isEnable;

    public InputServerice()
    {
        isEnable = false;
        Clear();
    }

    public Vector2 CurPos { get { return _curTouchPosition; } }
    public Vector2 LastPos { get { return _lastTouchPosition; } }
    public TouchState CurTouchState { get { return _curTouchState; } }

    private void Update()
    {
    }

    #region EasyTouch

    private void OnTouchUp(Gesture gesture)
    {
        // Only a release by the tracked finger resets state; other fingers lifting are ignored.
        if (_fingerIndex == gesture.fingerIndex)
            Clear();
    }

    private void Clear()
    {
        _lastTouchPosition = new Vector2(10000, 10000);
        _curTouchPosition = new Vector2(10000, 10000);
        _curTouchState = TouchState.TouchUp;
        _fingerIndex = -1;
    }

    private void enable()
    {
        if (isEnable)
            return;
        Clear();

        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchDown += OnTouchDown;
        EasyTouch.On_TouchUp += OnTouchUp;
        isEnable = true;

    }

    private void disenable()
    {

        if (!isEnable)
            return;
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchDown -= OnTouchDown;
        EasyTouch.On_TouchUp -= OnTouchUp;
        isEnable = false;
        Clear();
    }

    
    #endregion

    public override void OnStateInfo(BattleState State)
    {
        base.OnStateInfo(State);
        // Init only resets the flag; Running subscribes, and Pause, PreEnd and MaxSlice
        // unsubscribe and clear.
        switch (State)
        {
            case BattleState.Battle_Init:
                isEnable = false;
                break;
            case BattleState.Battle_Running:
                enable();
                break;
            case BattleState.Battle_Pause:
                disenable();
                break;
            case BattleState.Battle_PreEnd:
                disenable();
                break;
            case BattleState.Battle_MaxSlice:
                disenable();
                break;
        }
    }

    public override void Destroy()
    {
        disenable();
    }
}
