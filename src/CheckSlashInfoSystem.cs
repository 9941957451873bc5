using Entitas;
using iSlash;

/// <summary>
/// Sets the slash status each frame: Slashing while the finger is down in a running battle, Normal
/// otherwise. The unique component is changed in place, because CheckIntersectionSystem keeps the
/// instance it fetched at initialization.
/// </summary>
public class CheckSlashInfoSystem : IInitializeSystem, IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly IInputService _inputService;
    private readonly ITimeService _timeService;
    private SlashInfoComponent _slashInfo;
    private InputEntity _cross;

    public CheckSlashInfoSystem(Contexts contexts)
    {
        _contexts = contexts;
        _inputService = Services.Singleton.InputService;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        _slashInfo = _contexts.game.slashInfo;
        _cross = _contexts.input.intersectionEntity;
    }

    public void Execute()
    {
        if (_inputService.CurTouchState != TouchState.TouchUp && _contexts.game.mainContrller.Controller.isRunning())
        {
            _slashInfo.Status = SlashStatus.Slashing;
            // The crossings are those CheckIntersectionSystem gathered last frame.
            if (_slashInfo.FirstIntersectionTime == 0 && _cross.intersection.IntList.Count > 0)
            {
                _slashInfo.FirstIntersectionTime = _timeService.RealtimeSinceStartup();
            }
        }
        else if (_slashInfo.Status == SlashStatus.Slashing)
        {
            // The swipe is over; its crossings must not join the next one.
            _slashInfo.Status = SlashStatus.Normal;
            _slashInfo.FirstIntersectionTime = 0;
            _cross.intersection.IntList.Clear();
            _cross.intersection.LastPoint = IntersectionPoint.zero;
        }
    }
}
