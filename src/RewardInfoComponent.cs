using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// A reward on the board: the item it gives (-1 for a random one) and its hit radius.
/// </summary>
[Game, Event(EventTarget.Self)]
public class RewardInfoComponent : IComponent
{
    public int ItemID;
    public float Radius;
}
