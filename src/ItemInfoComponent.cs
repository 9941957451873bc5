/*
 * ItemInfo keyed by a string ID with an EntityIndex, allowing non-unique lookup of entities by ID.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ItemInfoComponent : IComponent
{
    [EntityIndex]
    public string ID;
    
    public ItemInfo Info;
}
