/*
 * Game-context component carrying a single integer ToDartID.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class DardToBambooComponent : IComponent
{
    public int ToDartID;
}
