/*
 * Time source for the battle, backed by Unity's Time. DeltaTime scales the fixed step by timeScale
 * and the game's speed ratio, for example 0.02 × 0.5 × 2 = 0.02, and Destroy restores timeScale to
 * 1.
 */
using Entitas;
using UnityEngine;

public sealed class UnityTimeService : AbsService, ITimeService
{
    public UnityTimeService()
    {
    }

    public float DeltaTime()
    {
        return Time.fixedDeltaTime * Time.timeScale * Contexts.sharedInstance.game.commonSpeedRatio.Ratio ;
    }

    public float RealtimeSinceStartup()
    {
        return Time.realtimeSinceStartup;
    }

    public float CurTime()
    {
        return Time.time;
    }

    public float UnscaledDeltaTime()
    {
        return Time.unscaledDeltaTime;
    }

    //为了完全控制时间，需要外部强制设置时间流速
    public void SetTimeSpeed(float timeSpeed)
    {
        Time.timeScale = timeSpeed;
    }

    public float GetTimeSpeed()
    {
        return Time.timeScale;
    }

    public override void Destroy()
    {
        SetTimeSpeed(1);
    }
}
