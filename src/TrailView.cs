/*
 * Draws the slicing trail for a render entity. Link shows the trail node chosen by the player's
 * slice effect ID and hides the others. Each position event after the first moves the object,
 * keeps the smooth trail emitting and emits bubble particles. Destroy and teardown remove the
 * three listeners and destroy the object.
 */
using Entitas.Unity;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class TrailView : MonoBehaviour, IView, IRenderPositionListener, IRenderDestroyedListener, IRenderTeardownListener {


  public GameObject[] TrailNodes;

  public int EmitNum = 3;
  private SmoothTrail _mSmooth;
  private ParticleSystem _bubble;

  private bool isFirst = true;

  public virtual void Link(IEntity entity, IContext context) {
    gameObject.Link(entity, context);
    var gameEntity = (RenderEntity) entity;
    gameEntity.AddRenderPositionListener(this);
    gameEntity.AddRenderDestroyedListener(this);
    gameEntity.AddRenderTeardownListener(this);
    var pos = gameEntity.position.Position;
    transform.position = pos;

    for (int i = 0; i < TrailNodes.Length; i++) {
      TrailNodes[i].SetActive(false);
    }

    // Slice effect IDs start at 1, so ID 1 selects TrailNodes[0]; the ID must lie between 1 and
    // the number of nodes.
    GameObject trailGo = TrailNodes[Services.Singleton.GameService.SliceTrailID() - 1];
    trailGo.SetActive(true);
    _mSmooth = trailGo.GetComponent<SmoothTrail>();
    // The node must have a SmoothTrail and a ParticleSystem child, because both are used on every
    // later position event.
    _bubble = trailGo.GetComponentInChildren<ParticleSystem>();
    _mSmooth.Emit = true;
  }

  private bool _isNormal = true;

  public virtual void OnPosition(RenderEntity entity, Vector2 value) {
    transform.position = value;
    // The first position event only moves the object; particles start from the second event.
    if (isFirst) {
      isFirst = false;
      return;
    }
    _mSmooth.Emit = true;
    _bubble.Emit(EmitNum);
  }

  public virtual void OnDestroyed(RenderEntity entity, DestroyType type) {
    entity.RemoveRenderDestroyedListener(this, true);
    entity.RemoveRenderPositionListener(this, true);
    entity.RemoveRenderTeardownListener(this, true);
    Destroyed();
  }

  protected void Destroyed() {
    gameObject.Unlink();
    Destroy(gameObject);
  }

  public void OnTeardown(RenderEntity entity) {
    entity.RemoveRenderDestroyedListener(this, true);
    entity.RemoveRenderPositionListener(this, true);
    entity.RemoveRenderTeardownListener(this, true);
    Destroyed();
  }
}
