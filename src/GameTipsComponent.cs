/*
 * Holds one TipsInfo in the GameInfo context, raising a Self event on change.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameInfo, Event(EventTarget.Self)]
public class GameTipsComponent : IComponent
{
    public TipsInfo TipInfo;
}
