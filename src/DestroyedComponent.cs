/*
 * Records a DestroyType; setting it raises a Self event on the entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game,Render, Event(EventTarget.Self)]
public class DestroyedComponent:IComponent
{
    public DestroyType Type;
}
