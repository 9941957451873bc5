/*
 * Unique Game-context component holding one shared float speed ratio for the whole context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game,Unique]
public class CommonSpeedRatioComponent : IComponent
{
    public float Ratio;
}
