/*
 * Single boolean status in Game and Render contexts with a Self change event.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;
[Game, Render, Event(EventTarget.Self)]
public class EffectStatusComponent :IComponent
{
    public bool Status;
}
