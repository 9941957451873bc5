/*
 * Stores a float FissionSpeed and the integer ID of the mother component.
 */
using UnityEngine;
using Entitas;

/// <summary>
/// 分裂飞镖儿子组件
/// </summary>
public class DartFissionChildComponent : IComponent
{
    public float FissionSpeed;
    public int MotherComponentID;
}
