/*
 * Records one cut: two shape point arrays, the two cut points, which shape is used and its side,
 * plus an interval and power.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;
using UnityEngine;

[Game, Event(EventTarget.Self)]
public class CutInfoComponent : IComponent
{
    public ShapePoint[] shapePoints1;
    
    public ShapePoint[] shapePoints2;
    
    public Vector2 point1;
    
    public Vector2 point2;
    
    public bool usingFirstShape;
    
    public bool firstShapeIsToTheRightOfCut;
    
    public float cutInterval;

    public float SlicePower;
}
