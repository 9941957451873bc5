using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique: how rewards are earned in this battle.
/// </summary>
[Game, Unique]
public class RewardStatusComponent : IComponent
{
    public enum RewardStatus
    {
        Slice,
        SliceArea
    }

    public RewardStatus Status;
}
