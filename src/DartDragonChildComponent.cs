/*
 * Links a child to a mother through an integer component ID and stores a float distance.
 */
using UnityEngine;
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 龙妈飞镖儿子组件
/// </summary>
[Game]
public class DartDragonChildComponent : IComponent
{
    public int MotherComponentID;
    public float Distance;
}
