/*
 * Tracks an explode time, the time elapsed toward it, and a DoomDartStatus state.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 末日之刃飞镖组件
/// </summary>
[Game]
public class DartDoomComponent : IComponent
{
    public float ExplodeTime;
    public float ElapsedExplodeTime;
    public DoomDartStatus Status;
}
