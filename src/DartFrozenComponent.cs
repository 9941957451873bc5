using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 飞镖冰冻组件
/// </summary>
[Game,Event(EventTarget.Self)]
public class DartFrozenComponent : IComponent
{
    
}
