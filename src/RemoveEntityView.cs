/*
 * Shows a piece that has been sliced off a shape. Init places it beside the given parent with the
 * parent's layer and local transform, at z -2, and builds its mesh through ShapeCompView.
 * AddAnimation then spawns a move effect at the piece's position and hands the piece to the
 * effect's MoveToMoneny component.
 */
using GameSlash;
using UnityEngine;

public class RemoveEntityView : MonoBehaviour {

  public ShapeCompView ShapeComponent;

  public GameObject Shape;

  public Color ShapeColor;

  private Vector3 _veloctiy = Vector3.zero;
  private Vector3 _target = Vector3.zero;

  public void Init(iSlash.ShapePoint[] points, GameObject parent,
      Material[] shapeMaterial, MeshCreatorSettings meshSettings,
          MeshCreator mainMeshCreator, Color color) {

    gameObject.layer = parent.layer;
    var target = parent.transform;
    // Reparenting to the parent's own parent before copying local position, scale and rotation
    // makes those copied values mean the same placement, since both objects now share one parent.
    this.gameObject.transform.parent = target.parent;
    gameObject.transform.localPosition = target.localPosition;
    gameObject.transform.SetLocalPositionZ(-2);
    gameObject.transform.localScale = target.localScale;
    gameObject.transform.localRotation = target.localRotation;

    ShapeColor = color;
    ShapeComponent = new ShapeCompView();
    ShapeComponent.Init(gameObject, Shape, points, shapeMaterial, meshSettings, null);
  }

  /// <summary>
  /// Loads the "P_MoveEffect" prefab, creates an instance, places it at this piece and passes this
  /// view to MoveToMoneny.Init.
  /// </summary>
  private void MoveFinish() {

    var prefab = (GameObject) GameBattleResource.BattleResource.GetAsset("P_MoveEffect");
    var moveEffect = Instantiate(prefab);
    moveEffect.transform.position = gameObject.transform.position;
    // The parent is set after the position, so the piece's world position is kept when
    // reparenting.
    moveEffect.transform.parent = gameObject.transform.parent;

    var mover = moveEffect.GetComponent<MoveToMoneny>();
    mover.Init(this);
  }

  public void SetTargetOffset(Vector3 offset) {
    _target = offset;
  }

  /// <summary>
  /// The move effect is spawned at once, without waiting.
  /// </summary>
  public void AddAnimation(float moveTime) {
    MoveFinish();
  }
}
