/*
 * Renders a sliceable shape entity and animates each cut. Link positions the object, builds the
 * shape mesh from a copy of the entity's original vertices, subscribes to cut, destroyed and
 * teardown events and reports the starting area. On each cut, OnCutInfo recuts the main mesh,
 * spawns a separate piece for the removed part and pushes it away with a physics impulse. Update
 * then watches each spawned piece and starts its animation once it begins to fall. Destroy and
 * teardown both unsubscribe all three listeners before unlinking and destroying the object.
 */
using Entitas;
using Entitas.Unity;
using GameFramework.Event;
using GameSlash;
using iSlash;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameEntityView : MonoBehaviour, IView, ICutInfoListener, IGameDestroyedListener, IGameTeardownListener
{
    //Shape
    public ShapeCompView ShapeComponent;
    public GameObject Shape;
    Color Color;
    public GlowShape GlowEffect;
    

    //Slice
    Camera _Camera;
    /// <summary>
    /// RemovePower and BasePower set how far a removed piece is offset from the cut line in
    /// RemovedShapeForce; moveTime is passed to each piece's animation.
    /// </summary>
    public float RemovePower = 3.5f;
    public float BasePower = 1f;
    public float moveTime = 0.6f;
    /// <summary>
    /// Horizontal clamp and min/max vectors that RunRemoveShapeAction blends by the cut angle; the
    /// bonus vectors bound the final impulse on the removed piece.
    /// </summary>
    float sliceForceRangeXmax = 2.5f;
    float sliceForceRangeXmin = -2.5f;
    Vector3 sliceForceMin = new Vector3(0, 4, -1);
    Vector3 sliceForceMax = new Vector3(4, 6, -1.5f);
    Vector3 bonusGenerateForceMin = new Vector3(1.5f, 4f, -0.5f);
    Vector3 bonusGenerateForceMax = new Vector3(2.5f, 8f, -1f);
    /// <summary>
    /// Removed pieces still rising, each mapped to the position seen on the previous frame.
    /// </summary>
    Dictionary<RemoveEntityView, Vector2> removeEntityViews = new Dictionary<RemoveEntityView, Vector2>();
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);

        // The cast throws if the entity is not a GameEntity; Color has to be read before
        // InitShape, which tints the material with it.
        GameEntity gameEntity = (GameEntity)entity;

        Vector2 position = gameEntity.position.Position;
        transform.position = new Vector3(position.x, position.y);
        Color = gameEntity.color.Color;
        ShapeComponent = new ShapeCompView();

        // Works on a copy of the original-vertex array rather than the array held by the entity.
        ShapePoint[] pointArray = (ShapePoint[])gameEntity.mainShape.OriginVetices.Clone();
        InitShape(pointArray, gameEntity.settings);
        gameEntity.AddGameDestroyedListener(this);
        gameEntity.AddGameTeardownListener(this);
        gameEntity.AddCutInfoListener(this);

        // Current and total area are both the full area, so the first slice event reports an uncut
        // shape.
        float worldArea = SlashMath.PolyArea(pointArray);
        GameSlash.GameEntry.Event.Fire(this, new BattleSliceEvent(worldArea, worldArea));

        // Looked up by tag on every Link; the camera's orthographic size later scales the upward
        // impulse given to removed pieces.
        _Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        GlowEffect.enabled = false;
    }
    private void Update()
    {
        CheckRemoveView();
    }
    private void CheckRemoveView()
    {
        if (removeEntityViews.Count <= 0)
            return;
        // Iterates a snapshot because entries are removed and re-added inside the loop, which the
        // dictionary does not allow during its own enumeration.
        List<KeyValuePair<RemoveEntityView, Vector2>> entitys = removeEntityViews.ToList();
        for (int i = 0; i < entitys.Count; i++)
        {
            RemoveEntityView view = entitys[i].Key;
            Vector2 currentPosition = entitys[i].Value;
            // A lower y than last frame means the piece has passed the top of its arc: e.g. stored
            // y 2.3 and now 2.2, so its animation starts and it stops being tracked; otherwise the
            // stored position is refreshed.
            if (view.transform.position.y < currentPosition.y)
            {
                view.AddAnimation(moveTime);
                removeEntityViews.Remove(view);
            }
            else
            {
                removeEntityViews.Remove(view);
                removeEntityViews.Add(view, view.transform.position);
            }
        }
    }
    private void InitShape(ShapePoint[] pointArray,SettingsComponent settings)
    {
        // Slot 0 is a copy of the base material, slot 1 the shared inside material, slot 2 another
        // copy for cut faces; the loaded base asset is tinted first so both copies carry the
        // entity color.
        Material[] shapeMaterial = new Material[3];
        Material baseMat = (Material)GameBattleResource.BattleResource.GetAsset("M_Shape");
        baseMat.color = Color;
        Material insideMat = (Material)GameBattleResource.BattleResource.GetAsset("M_ShapeInside");
        Material cutMat = UnityEngine.Object.Instantiate(baseMat);
        shapeMaterial[0] = UnityEngine.Object.Instantiate(baseMat);
        shapeMaterial[1] = insideMat;
        shapeMaterial[2] = cutMat;
        MeshCreatorSettings meshSettings = new MeshCreatorSettings(settings.UpperHeight,
        settings.UpperInset,
        settings.BevelHeight,
        settings.BevelInset,
        settings.BaseHeight,
        settings.CornerBevel);

        ShapeComponent.Init(gameObject, Shape, pointArray, shapeMaterial, meshSettings, null);
        ShapeComponent.MeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }
    private void RunRemoveShapeAction(GameObject remove, IntersectionPoint point1, IntersectionPoint point2, ShapePoint[] points, float power)
    {
        float distance = IntersectionPoint.Distance(point1, point2);
        float _absX = Mathf.Abs(point1.x - point2.x);
        // _angleOffset is π/2 minus the cut line's angle to the horizontal; _angle then maps the
        // line into 0..π, e.g. a horizontal cut gives π/2 (90°), an upward vertical cut π and a
        // downward one 0, since Mathf.Sign treats 0 as positive.
        float _angleOffset =  (Mathf.PI / 2) - Mathf.Acos(_absX / distance);
        float _angle = Mathf.Sign(point2.x - point1.x) != Mathf.Sign(point2.y - point1.y) ?_angleOffset : Mathf.PI - _angleOffset;
        float _inverceForce = 1;
        // A vertical cut has no slope, so _inverceForce stays 1; otherwise the line y = kx + b
        // through both points decides whether the removed shape's center lies on or above it (1)
        // or below it (-1).
        if (point1.x != point2.x)
        {
            //1或-1
            float k = (point2.y - point1.y) / (point2.x - point1.x);
            float b = point2.y - k * point2.x;
            Vector2 center = SlashMath.GetShapeCenter(points);
            float ydv = k * center.x + b;
            _inverceForce = center.y >= ydv ?1 :-1 ;
        }
        float _degree= _angle * Mathf.Rad2Deg;
        Vector3 _addForce = new Vector3();
        //水平切，中心在上
        if (_inverceForce > 0)
        {
            // x is 4·cos(angle), clamped to ±2.5 and then scaled by power; y is 4 +
            // 2·sin(angle)·power, e.g. a 90° cut gives x = 0 and y = 4 + 2·power.
            _addForce.x = Mathf.Clamp(_inverceForce * (sliceForceMin.x + Mathf.Cos(_angle) * (sliceForceMax.x - sliceForceMin.x)), sliceForceRangeXmin, sliceForceRangeXmax) * power;
            _addForce.y = sliceForceMin.y + Mathf.Sin(_angle) * (sliceForceMax.y - sliceForceMin.y) * power;
            _addForce.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z);
        }
        else 
        {
            // Center below: angles under 30° or over 150° reuse the above-center formula with x
            // mirrored by _inverceForce and z reduced to 75%.
            if (_degree < 30f || _degree > 150f)
            {
                _addForce.x = Mathf.Clamp(_inverceForce * (sliceForceMin.x + Mathf.Cos(_angle) * (sliceForceMax.x - sliceForceMin.x)), sliceForceRangeXmin, sliceForceRangeXmax) * power;
                _addForce.y = sliceForceMin.y + Mathf.Sin(_angle) * (sliceForceMax.y - sliceForceMin.y) * power;
                _addForce.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z) * 0.75f;
            }
            else if (_degree < 80f || _degree > 100f)
            {
                // From 30° to 80° or 100° to 150° the angle is turned by 90° and the x push raised
                // by 1.5; from 80° to 100° only y and z are set, so x keeps its initial 0.
                float inverceAngle = _degree >= 90 ? (_degree - 90) * Mathf.Deg2Rad : (_degree + 90) * Mathf.Deg2Rad;
                _addForce.x = Mathf.Clamp(sliceForceMin.x + Mathf.Cos(inverceAngle) * (sliceForceMax.x - sliceForceMin.x), sliceForceRangeXmin, sliceForceRangeXmax) * power * 1.5f;
                _addForce.y = sliceForceMin.y + Mathf.Sin(inverceAngle) * sliceForceMax.y * power;
                _addForce.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z) * 0.75f;
            }
            else
            {
                _addForce.y = (sliceForceMin.y + Mathf.Sin(_angle) * sliceForceMax.y * power) * 0.5f;
                _addForce.z = UnityEngine.Random.Range(sliceForceMin.z, sliceForceMax.z) * 0.75f;
                if (point1.x > point2.x)
                    _addForce.x = -1 * _addForce.x;
            }
        }
        // Only the normalized x of this vector is used below, as the sideways factor of the
        // impulse.
        _addForce.Normalize();
        //生成奖励
        Vector3 centerPoint = new Vector3((point1.x + point2.x) * 0.5f, (point1.y + point2.y) * 0.5f, -4f);
        float max = _Camera.orthographicSize * 2;
        // hite is 1 at y = -orthographicSize and 0 at y = +orthographicSize; e.g. size 5 and
        // midpoint y 0 give hite 0.5 and rangeY = 4·0.5 + 4 = 6, so lower cuts throw the piece
        // higher.
        float hite = (1 - (max * 0.5f + centerPoint.y) / max);
        float rangeY = (bonusGenerateForceMax.y - bonusGenerateForceMin.y) * hite + bonusGenerateForceMin.y;
        Vector3 generateBonusForce = new Vector3(_addForce.x * UnityEngine.Random.Range(bonusGenerateForceMin.x, bonusGenerateForceMax.x),
            rangeY,
           UnityEngine.Random.Range(bonusGenerateForceMin.z, bonusGenerateForceMax.z));

        // Adds a Rigidbody if the piece has none, then applies the impulse once.
        remove.GetOrAddComponent<Rigidbody>().AddForce(generateBonusForce, ForceMode.Impulse);

    }
    public virtual void OnDestroyed(GameEntity entity, DestroyType type)
    {
        // Unsubscribes all three listeners before Destroyed, so this view stops receiving the
        // entity's events.
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveCutInfoListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
    }
    protected void Destroyed()
    {
        //负责解链
        gameObject.Unlink();
        Destroy(gameObject);
    }
    public void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveCutInfoListener(this);
        entity.RemoveGameTeardownListener(this);
    
        Destroyed();
    }

    public void OnCutInfo(GameEntity entity, ShapePoint[] shapePoints1, ShapePoint[] shapePoints2, Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut,float cutInverval,float slicePower)
    {
        // Order matters: the main mesh is recut first, the offset computed, then the removed piece
        // is built from shapePoints2 and launched; isOut is true when usingFirstShape equals
        // firstShapeIsToTheRightOfCut.
        CutMainShape(shapePoints1, shapePoints2, point1, point2, usingFirstShape, firstShapeIsToTheRightOfCut);
        RemovedShapeForce(point1, point2,usingFirstShape== firstShapeIsToTheRightOfCut,cutInverval,out Vector2 positionOffset);
        GameObject shapeRemove = CreateRemoveShape(shapePoints2, positionOffset);
        // Copies the Vector2 cut ends into IntersectionPoint values for RunRemoveShapeAction.
        IntersectionPoint point1I = IntersectionPoint.zero;
        point1I.x = point1.x;
        point1I.y = point1.y;
        IntersectionPoint point2I = IntersectionPoint.zero;
        point2I.x = point2.x;
        point2I.y = point2.y;
        RunRemoveShapeAction(shapeRemove, point1I, point2I, shapePoints2, slicePower);
        Services.Singleton.SoundService.PlaySound("Effect_Battle_SliceSucess",false);
    }
    private void CutMainShape(ShapePoint[] remaingShapePoints, ShapePoint[] removedShapePoints, Vector2 p1, Vector2 p2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, MeshCreator mainMeshCreator = null)
    {
        
        // Builds flat z = 0 vertices and per-point cut flags from the remaining points;
        // ShapePoints is updated before MeshCreator.Cut runs.
        int length = remaingShapePoints.Length;
        Vector3[] vertices = new Vector3[length];
        int[] cutArray = new int[length];
        for (int i = 0; i < length; i++)
        {
            vertices[i] = new Vector3(remaingShapePoints[i].x, remaingShapePoints[i].y, 0f);
            cutArray[i] = remaingShapePoints[i].cut;
        }
        ShapeComponent.ShapePoints = remaingShapePoints;
        ShapeComponent.MeshCreator.Cut(vertices, removedShapePoints, cutArray, p1, p2, usingFirstShape, firstShapeIsToTheRightOfCut, null);
    }

    private GameObject CreateRemoveShape(ShapePoint[] createPoints, Vector3 offset)
    {
        GameObject prefab = (GameObject)GameBattleResource.BattleResource.GetAsset("P_RemoveShape");
        GameObject removeShape = Instantiate(prefab);
        removeShape.name = "Shape_Removed_";
        RemoveEntityView view = removeShape.GetComponent<RemoveEntityView>();

        // Slot 0 of the ShapeMaterials array is replaced by the removed-piece asset, tinted black
        // at 0.2 alpha on the loaded asset itself rather than on a copy.
        Material[] shapeMaterial = ShapeComponent.ShapeMaterials;
        Material baseMat = (Material)GameBattleResource.BattleResource.GetAsset("M_RemoveShape");
        baseMat.color = new Color(0, 0, 0, 0.2f);
        shapeMaterial[0] = baseMat;
        view.Init( createPoints, this.gameObject, ShapeComponent.ShapeMaterials, ShapeComponent.MeshCreator.settings, ShapeComponent.MeshCreator, baseMat.color);
        view.SetTargetOffset(offset);
        // Tracked from its spawn position so CheckRemoveView can tell when it starts falling; each
        // call adds a newly created view, so the key is never already present.
        removeEntityViews.Add(view, removeShape.transform.position);
        return removeShape;
    }

    private void RemovedShapeForce(Vector2 point1, Vector2 point2, bool isOut,float cutInverval, out Vector2 positionOffset)
    {
        
        // The direction runs from point2 to point1, reversed when isOut; normal turns it 90°
        // counterclockwise.
        Vector2 normalDir = point1 - point2;
        if (isOut)
            normalDir *= -1;
        normalDir.Normalize();
        Vector2 normal = new Vector2(-normalDir.y, normalDir.x);
        // Only the upper bound is clamped. Offset length is BasePower + RemovePower·(1 -
        // cutInverval): 0.4 gives 1 + 3.5·0.6 = 3.1, and 1 or more gives 1.
        if (cutInverval > 1)
            cutInverval = 1;
        positionOffset= normal*(BasePower + RemovePower * (1 - cutInverval));
       

    }
}
