/*
 * Stores two integer pod component IDs for an entity in the Game context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 电球组件
/// </summary>
[Game]
public class ElectricComponent : IComponent
{
    public int PodComponentID1;
    public int PodComponentID2;
}
