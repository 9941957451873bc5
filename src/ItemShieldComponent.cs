/*
 * Unique GameInfo data with an Add flag and a count; Event(Any) notifies global listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameInfo, Unique, Event(EventTarget.Any)]
public class ItemShieldComponent : IComponent
{
    public bool Add;

    public int Count;
}
