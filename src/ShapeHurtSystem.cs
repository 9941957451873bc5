/*
 * Alternates each entity that has MainShape and ShapeHurt between Normal and Hurt: Normal lasts
 * IntervalTime and Hurt lasts Duration, both measured from StartTime, and every switch resets
 * StartTime and sets EffectStatus to match. For example, with IntervalTime 2 and Duration 1 it is
 * harmless for just over 2 seconds, then hurts for just over 1.
 */
using System;
using Entitas;

public class ShapeHurtSystem : IInitializeSystem ,IExecuteSystem
{
    private GameContext _context;
    private IGroup<GameEntity> entitys;
    ILogService _logService;
    private ITimeService _timeService;


    public ShapeHurtSystem(GameContext context)
    {
        _context = context;
        _logService = Services.Singleton.LogService;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        entitys = _context.GetGroup(GameMatcher.AllOf(GameMatcher.MainShape,GameMatcher.ShapeHurt));
    }

    public void Execute()
    {
        foreach (GameEntity entitiy in entitys.GetEntities())
        {
            // A zero Duration or IntervalTime means always hurting; the state is set only when the
            // entity has no EffectStatus yet, and no cycling follows.
            if (entitiy.shapeHurt.Duration == 0 || entitiy.shapeHurt.IntervalTime == 0)
            {
                if (!entitiy.hasEffectStatus)
                {
                    entitiy.ReplaceEffectStatus(true);
                    entitiy.shapeHurt.Status = ObstacleStatus.Hurt;
                }

                continue;
            }
            
            // info is the component itself, so changing its fields keeps the new state for the
            // next frame.
            var info = entitiy.shapeHurt;

            switch (info.Status)
            {
                case ObstacleStatus.Normal:

                    if (_timeService.CurTime()- info.StartTime> info.IntervalTime)
                    {
                        info.StartTime = _timeService.CurTime();
                        info.Status=ObstacleStatus.Hurt;
                        entitiy.ReplaceEffectStatus(true);
                    }
                    break;
                case ObstacleStatus.Hurt:
                    if (_timeService.CurTime()- info.StartTime> info.Duration)
                    {
                        info.StartTime = _timeService.CurTime();
                        info.Status=ObstacleStatus.Normal;
                        entitiy.ReplaceEffectStatus(false);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
