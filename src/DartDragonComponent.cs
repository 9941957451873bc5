using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 龙猫子飞镖组件
/// </summary>
[Game]
public class DartDragonComponent : IComponent
{
    
}
