using Entitas;
using static GameSlash.Logic;
using UnityEngine;

/// <summary>
/// Burns the fuse of doom darts. At ExplodeTime the dart flashes red for ElapsedExplodeTime, then
/// bursts into ChildCount darts of its row's ChildTableID and is destroyed with the split effect.
/// Frozen doom darts keep their fuse.
/// </summary>
public class DartDoomSystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private readonly ITimeService _timeService;
    private IGroup<GameEntity> _dooms;
    private float _lastTime;

    public DartDoomSystem(GameContext context)
    {
        _context = context;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        _dooms = _context.GetGroup(GameMatcher.AllOf(GameMatcher.DartDoom, GameMatcher.Position).NoneOf(GameMatcher.DartFrozen, GameMatcher.Destroyed));
        _lastTime = _timeService.CurTime();
    }

    public void Execute()
    {
        float now = _timeService.CurTime();
        float passed = now - _lastTime;
        _lastTime = now;
        bool running = _context.mainContrller.Controller.isRunning();
        foreach (GameEntity entity in _dooms.GetEntities())
        {
            DartDoomComponent doom = entity.dartDoom;
            // ExplodeTime is a point in time, so it is put off by the time the battle does not run.
            if (!running)
            {
                doom.ExplodeTime += passed;
                continue;
            }

            if (now < doom.ExplodeTime)
            {
                continue;
            }

            if (doom.Status == DoomDartStatus.Normal)
            {
                doom.Status = DoomDartStatus.Explode;
                doom.ExplodeTime += doom.ElapsedExplodeTime;
                entity.ReplaceDartColor(Color.red, doom.ElapsedExplodeTime);
            }
            else
            {
                Explode(entity);
            }
        }
    }

    private void Explode(GameEntity entity)
    {
        GameSlash.levelDartData data = Sharpes.GetDardData(entity.dartInfo.TableID);
        int childTableID = data.GetIntParam("ChildTableID");
        int childCount = data.GetIntParam("ChildCount");
        for (int i = 0; i < childCount; i++)
        {
            DartCreatorUtility.CreateDartChild(entity, childTableID, entity.dartInfo.Hierarchy + 1);
        }

        entity.AddDestroyed(DestroyType.BombDestroy);
    }
}
