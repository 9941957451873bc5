/*
 * Stores one float radius for an entity in the Game context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 灵丹碎片组件
/// </summary>
[Game]
public class ElectricPodComponent : IComponent
{
    public float radius;
}
