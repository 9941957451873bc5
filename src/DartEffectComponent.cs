/*
 * Names an effect node as a string; changes raise a Self event for that entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Event(EventTarget.Self)]
public class DartEffectComponent : IComponent
{
    public string EffectNodeName;
}
