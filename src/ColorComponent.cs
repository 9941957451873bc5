/*
 * Stores a Unity Color; Event(Self) generates a listener notified on this entity when it changes.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game, Render,Event(EventTarget.Self)]
public class ColorComponent : IComponent
{
    public Color Color;
}
