/*
 * Color plus an interval time for a dart, with a Self event generated on change.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game,Event(EventTarget.Self)]
public class DartColorComponent : IComponent
{
    public Color Color;
    /// <summary>
    /// 颜色切换时间
    /// </summary>
    public float IntervalTime;
}
