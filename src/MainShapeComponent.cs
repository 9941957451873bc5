using Entitas;
using UnityEngine;
using Entitas.CodeGeneration.Attributes;
using iSlash;

[Game]
public class MainShapeComponent:IComponent
{
    public ShapePoint[] OriginVetices;
}
