using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique: the battle state; the services and the interface are told of each change.
/// </summary>
[GameInfo, Unique, Event(EventTarget.Self)]
public class StateInfoComponent : IComponent
{
    public BattleState State;
}
