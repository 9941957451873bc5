/*
 * Unique Input-context holder of a list of intersection points plus the most recent point.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;
using UnityEngine;

[Input,Unique]
public class IntersectionComponent : IComponent
{
    public List<IntersectionPoint> IntList;

    public IntersectionPoint LastPoint;
}
