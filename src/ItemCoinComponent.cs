/*
 * Holds an integer coin number on Render-context entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Render]
public class ItemCoinComponent:IComponent
{
    public int number;
}
