/*
 * Per-dart table ID, speed, radius and integer hierarchy, stored in the Game context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class DartInfoComponent : IComponent
{
    public int TableID;
    public float Speed;
    public float Radius;
    public int Hierarchy;
}
