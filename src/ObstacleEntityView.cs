/*
 * Renders an obstacle entity as a mesh and keeps it in step with that entity. Link registers the
 * view for position, rotation, destroy, teardown, effect-status and cut events, builds mesh
 * settings from the entity and calls Init. Init builds the mesh through ShapeCompView and
 * AssyCompView and places the transform. Rotation events recompute the world-space shape points
 * from the local origin points. Cut events make the remaining piece the new origin shape and pass
 * the cut to the mesh creator, while destroy or teardown removes all six listeners before
 * destroying the GameObject.
 */
using System;
using Entitas.Unity;
using GameSlash;
using UnityEngine;

public class ObstacleEntityView : MonoBehaviour, IView, IGameDestroyedListener, IGameTeardownListener,
  IGamePositionListener, IRotateListener, IGameEffectStatusListener, ICutInfoListener {
  public GameObject AchorObject;
  public GameObject Shape;

  public ShapeCompView ShapeComponent;

  public AssyCompView AssyComponent;

  /// <summary>
  /// _angle is in degrees around z. Together with _position, it is the last applied pose that
  /// UpdateShapePointsByPositionAndAngle compares against to skip unchanged updates.
  /// </summary>
  private float _angle;

  private Vector3 _position;

  private Quaternion _rotation = Quaternion.identity;

  private AnimationLine _line;

  /// <summary>
  /// This value is passed to AnimationLine as its bind flag. It stays true unless the entity has
  /// obstacle info whose Bind is false.
  /// </summary>
  private bool _isBind = true;

  public void Link(IEntity entity, IContext context) {
    gameObject.Link(entity, context);
    var gameEntity = (GameEntity) entity;
    gameEntity.AddGamePositionListener(this);
    gameEntity.AddGameDestroyedListener(this);
    gameEntity.AddRotateListener(this);
    gameEntity.AddGameTeardownListener(this);
    gameEntity.AddGameEffectStatusListener(this);
    gameEntity.AddCutInfoListener(this);

    var settings = new MeshCreatorSettings(gameEntity.settings.UpperHeight,
          gameEntity.settings.UpperInset,
          gameEntity.settings.BevelHeight,
          gameEntity.settings.BevelInset,
          gameEntity.settings.BaseHeight,
          gameEntity.settings.CornerBevel
      );

    if (gameEntity.hasObstacleInfo && !gameEntity.obstacleInfo.Info.Bind) {
      _isBind = false;
    }
    // The vertex array is cloned, so replacing elements in the view's array leaves the entity's
    // array untouched.
    Init((iSlash.ShapePoint[]) gameEntity.mainShape.OriginVetices.Clone(),
        gameEntity.position.Position, gameEntity.rotate.Value,
        settings);
  }

  /// <summary>
  /// The transform is placed at the obstacle depth, and _position is stored before the update call,
  /// so that call only does work when the angle differs from _angle. With angle 30 on a fresh view,
  /// the first UpdateShapPoint uses angle 0 and the update then recomputes with 30; with angle 0,
  /// the first pass is already final.
  /// </summary>
  private void Init(iSlash.ShapePoint[] points,
      Vector2 position,
      float angle,
      MeshCreatorSettings settings) {
    Material[] materials = null;
    var mat = (Material) GameBattleResource.BattleResource.GetAsset("M_Iron");
    materials = new Material[] {mat, mat, mat};
    InitShape(points, materials, settings);

    var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    transform.localPosition = new Vector3(position.x,
          position.y, ZCollection.ObstcaleZ);
    transform.localRotation = rotation;

    _position = transform.localPosition;
    _rotation = rotation;
    UpdateShapPoint();
    UpdateShapePointsByPositionAndAngle(position, angle);
  }

  /// <summary>
  /// Builds the shape from plain vectors: each point becomes a Normal ShapePoint with its array
  /// index and a cut value of 0. The object is moved under the parent's own parent, so it sits
  /// beside the parent rather than inside it.
  /// </summary>
  public void Init(Vector3[] points,
        Vector2 position, float angle,
        MeshCreatorSettings settings, GameObject parent
    ) {
    var length = points.Length;
    var shapePoints = new iSlash.ShapePoint[length];
    for (var i = 0; i < length; i++) {
      shapePoints[i] = new iSlash.ShapePoint(points[i].x, points[i].y,
          iSlash.ShapePointType.Normal, i, 0);
    }

    Material[] materials = null;
    var mat1 = (Material) GameBattleResource.BattleResource.GetAsset("M_Iron");
    var mat2 = (Material) GameBattleResource.BattleResource.GetAsset("M_Iron");
    var mat3 = (Material) GameBattleResource.BattleResource.GetAsset("M_Iron");
    materials = new Material[] {mat1, mat2, mat3};
    InitShape(shapePoints, materials, settings);

    gameObject.transform.parent = parent.transform.parent;
    UpdateShapePointsByPositionAndAngle(position, angle);
    // Resetting _position to zero after the update means that a later update call with any
    // non-zero x or y counts as a change and is applied again.
    this._position = Vector3.zero;
  }

  /// <summary>
  /// Each call replaces both components with new instances. AssyComponent must be built second
  /// because it takes the MeshFilter created by ShapeComponent.Init.
  /// </summary>
  public void InitShape(iSlash.ShapePoint[] points, Material[] materials,
    MeshCreatorSettings meshSettings, MeshCreator mainMeshCreator = null) {
    ShapeComponent = new ShapeCompView();
    ShapeComponent.Init(gameObject, Shape, points,
        materials, meshSettings, null);

    AssyComponent = new AssyCompView();
    AssyComponent.Init(ShapeComponent.MeshFilter);
  }

  /// <summary>
  /// Each world point is the origin point rotated by _angle plus the x and y of _position. The loop
  /// runs over OriginPoints and writes into ShapePoints, so ShapePoints must be at least as long.
  /// </summary>
  private void UpdateShapPoint() {
    for (var i = 0; i < ShapeComponent.OriginPoints.Length; i++) {
      ShapeComponent.ShapePoints[i] = iSlash.ShapePoint.Rotate(
          ShapeComponent.OriginPoints[i], _angle) + (Vector2) _position;
    }
  }

  /// <summary>
  /// Only x, y and the angle are compared, and z is ignored. When any of them changes, the rotation
  /// is rebuilt around z, and then the points and the transform are refreshed.
  /// </summary>
  public void UpdateShapePointsByPositionAndAngle(Vector3 position, float angle) {
    if (_position.x != position.x
        || _position.y != position.y
        || _angle != angle) {
      _position = position;
      _angle = angle;
      _rotation = Quaternion.Euler(0, 0, _angle);
      UpdateShapPoint();
      UpdateTransform();
    }
  }

  private void UpdateTransform() {
    gameObject.transform.localPosition = new Vector3(
        _position.x, _position.y, ZCollection.ObstcaleZ);
    gameObject.transform.localRotation = _rotation;

    // 多余的节点也要反向旋转保持TOP贴图正确性。
    if (AchorObject != null) {
      AchorObject.transform.localRotation = Quaternion.Euler(0, 0, -_angle);
    }
  }

  protected void Destroyed() {
    Destroy(gameObject);
  }

  /// <summary>
  /// Removes the same six listeners that Link adds, then unlinks the GameObject from the entity.
  /// </summary>
  private void unRegister(GameEntity entity) {
    entity.RemoveGamePositionListener(this, true);
    entity.RemoveGameDestroyedListener(this, true);
    entity.RemoveRotateListener(this, true);
    entity.RemoveGameTeardownListener(this, true);
    entity.RemoveGameEffectStatusListener(this, true);
    entity.RemoveCutInfoListener(this, true);
    gameObject.Unlink();
  }

  public void OnDestroyed(GameEntity entity, DestroyType type) {
    unRegister(entity);
    Destroyed();
  }

  public void OnTeardown(GameEntity entity) {
    unRegister(entity);
    Destroyed();
  }

  /// <summary>
  /// Position events are ignored here. OnRotate reads the entity's current position, so a move is
  /// applied together with the next rotation.
  /// </summary>
  public void OnPosition(GameEntity entity, Vector2 Position) {
  }

  public void OnRotate(GameEntity entity, float Value) {
    UpdateShapePointsByPositionAndAngle(
        entity.position.Position, Value);
  }

  /// <summary>
  /// The line is created on the first status event and reused after that. Obstacles on a path use
  /// zoom 0.9, so both widths become 0.18 instead of 0.2.
  /// </summary>
  public void OnEffectStatus(GameEntity entity, bool Status) {
    if (_line == null) {
      var zoom = 1f;
      if (entity.hasPathInfo && entity.pathInfo.Type != PathType.None) {
        zoom = 0.9f;
      }
      var mat1 = (Material) GameBattleResource.BattleResource.GetAsset("M_RedLine");
      var mat2 = (Material) GameBattleResource.BattleResource.GetAsset("M_WhiteLine");

      _line = new AnimationLine(mat2, 0.2f * zoom, mat1, 0.2f * zoom, gameObject, _isBind, true);
    }

    if (Status) {
      // The outline uses OriginPoints, the local unrotated shape, because the line is created
      // under this GameObject.
      _line.Show(ShapeComponent.OriginPoints);
    } else {
      _line.Hide();
    }
  }

  /// <summary>
  /// shapePoints1 is the piece that stays and shapePoints2 is the piece that is removed; the cut
  /// points and flags are passed through to the mesh cut.
  /// </summary>
  public void OnCutInfo(GameEntity entity, iSlash.ShapePoint[] shapePoints1, iSlash.ShapePoint[] shapePoints2,
      Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, float cutInverval, float slicePower) {

    ShapeComponent.ShapePoints = new iSlash.ShapePoint[shapePoints1.Length];
    CutMainShape(shapePoints1, shapePoints2, point1, point2, usingFirstShape,
        firstShapeIsToTheRightOfCut);
  }

  /// <summary>
  /// The remaining points are copied into z=0 vectors, with their cut markers, for the mesh
  /// creator. The remaining piece then becomes both the origin and the world shape, is re-posed
  /// with the current angle and position, and finally MeshCreator.Cut rebuilds the mesh along p1 to
  /// p2.
  /// </summary>
  private void CutMainShape(iSlash.ShapePoint[] remaingShapePoints,
      iSlash.ShapePoint[] removedShapePoints,
      Vector2 p1, Vector2 p2, bool usingFirstShape,
      bool firstShapeIsToTheRightOfCut, MeshCreator mainMeshCreator = null) {
    var length = remaingShapePoints.Length;
    var v3 = new Vector3[length];
    var cuts = new int[length];
    for (var i = 0; i < length; i++) {
      v3[i] = new Vector3(remaingShapePoints[i].x, remaingShapePoints[i].y, 0);
      cuts[i] = remaingShapePoints[i].cut;
    }

    ShapeComponent.OriginPoints = (iSlash.ShapePoint[]) remaingShapePoints.Clone();
    ShapeComponent.ShapePoints = (iSlash.ShapePoint[]) remaingShapePoints.Clone();
    UpdateShapPoint();

    ShapeComponent.MeshCreator.Cut(v3, removedShapePoints, cuts,
        p1, p2, usingFirstShape, firstShapeIsToTheRightOfCut, null);
  }
}
