/*
 * Bonus item data: table ID, slice power, two cut points, shape points and a starting position.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;
using UnityEngine;

[Game]
public class ItemBonusComponent : IComponent
{
    public int TableID;
    public float slicePower;
    public Vector2 Point1;
    public Vector2 Point2;
    public ShapePoint[] shapePoints;
    public Vector3 InitPosition;
}
