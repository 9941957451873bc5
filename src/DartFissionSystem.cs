using System;
using Entitas;
using static GameSlash.Logic;

/// <summary>
/// Runs the fission darts' cycle on CalcTime: Normal until CalcTime (FissionTime after the last
/// cycle); Fission sends out one child of the row's ChildTableID every FissionIntervalTime until
/// FissionChildComponentIDs is full; Fissioned waits RecoveryTime; Recovery calls one child back
/// every RecoveryIntervalTime, and once every child is back (or destroyed, or frozen where it is)
/// the dart is Normal again. Frozen fission darts stop their cycle.
/// </summary>
public class DartFissionSystem : IInitializeSystem, IExecuteSystem
{
    private readonly GameContext _context;
    private readonly ITimeService _timeService;
    private IGroup<GameEntity> _mothers;
    private float _lastTime;

    public DartFissionSystem(GameContext context)
    {
        _context = context;
        _timeService = Services.Singleton.TimeService;
    }

    public void Initialize()
    {
        _mothers = _context.GetGroup(GameMatcher.AllOf(GameMatcher.DartFission, GameMatcher.Position).NoneOf(GameMatcher.DartFrozen, GameMatcher.Destroyed));
        _lastTime = _timeService.CurTime();
    }

    public void Execute()
    {
        float now = _timeService.CurTime();
        float passed = now - _lastTime;
        _lastTime = now;
        bool running = _context.mainContrller.Controller.isRunning();
        foreach (GameEntity mother in _mothers.GetEntities())
        {
            DartFissionComponent fission = mother.dartFission;
            // CalcTime is a point in time, so it is put off by the time the battle does not run.
            if (!running)
            {
                fission.CalcTime += passed;
                continue;
            }

            if (fission.Status == FissionDartStatus.Recovery && fission.RecoveryChildCount == fission.FissionChildCount)
            {
                if (IsAllRecovered(fission))
                {
                    fission.Status = FissionDartStatus.Normal;
                    fission.FissionChildCount = 0;
                    fission.RecoveryChildCount = 0;
                    Array.Clear(fission.FissionChildComponentIDs, 0, fission.FissionChildComponentIDs.Length);
                    fission.CalcTime = now + fission.FissionTime;
                }
                continue;
            }

            if (now < fission.CalcTime)
            {
                continue;
            }

            switch (fission.Status)
            {
                case FissionDartStatus.Normal:
                    fission.Status = FissionDartStatus.Fission;
                    Split(mother, fission);
                    break;
                case FissionDartStatus.Fission:
                    Split(mother, fission);
                    break;
                case FissionDartStatus.Fissioned:
                    fission.Status = FissionDartStatus.Recovery;
                    Recall(mother, fission);
                    break;
                case FissionDartStatus.Recovery:
                    Recall(mother, fission);
                    break;
            }
        }
    }

    private void Split(GameEntity mother, DartFissionComponent fission)
    {
        GameSlash.levelDartData data = Sharpes.GetDardData(mother.dartInfo.TableID);
        GameEntity child = DartCreatorUtility.CreateDartChild(mother, data.GetIntParam("ChildTableID"), mother.dartInfo.Hierarchy + 1);
        fission.FissionChildComponentIDs[fission.FissionChildCount++] = child.iD.ID;
        if (fission.FissionChildCount == fission.FissionChildComponentIDs.Length)
        {
            fission.Status = FissionDartStatus.Fissioned;
            fission.CalcTime += fission.RecoveryTime;
        }
        else
        {
            fission.CalcTime += fission.FissionIntervalTime;
        }
    }

    /// <summary>
    /// Calls back the next child in the order they went out; one already destroyed or frozen is
    /// passed over.
    /// </summary>
    private void Recall(GameEntity mother, DartFissionComponent fission)
    {
        GameEntity child = _context.GetEntityWithID(fission.FissionChildComponentIDs[fission.RecoveryChildCount++]);
        if (child != null && !child.hasDestroyed && !child.isDartFrozen)
        {
            child.isDartMove = false;
            child.AddDartFissionRecovery(mother.iD.ID);
        }

        fission.CalcTime += fission.RecoveryIntervalTime;
    }

    private bool IsAllRecovered(DartFissionComponent fission)
    {
        for (int i = 0; i < fission.FissionChildCount; i++)
        {
            GameEntity child = _context.GetEntityWithID(fission.FissionChildComponentIDs[i]);
            if (child != null && !child.hasDestroyed && !child.isDartFrozen)
            {
                return false;
            }
        }

        return true;
    }
}
