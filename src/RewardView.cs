/*
 * Displays a reward entity at its position, raised to z -2.5, and listens for the entity's
 * teardown and destroy events. Destruction by bomb plays the throw animation and removes the
 * object after a delay. Other destroy types, and teardown, remove it at once.
 */
using Entitas.Unity;
using UnityEngine;
using UniRx;
using Event = GameFramework.Event.GameEventArgs;

public class RewardView : MonoBehaviour, IView, IGameTeardownListener, IGameDestroyedListener {

  private GameEntity _entity;

  public Animation AnimationThrow;

  /// <summary>
  /// The listeners are removed first, so the other event cannot trigger a second destroy. The timer
  /// runs on unscaled main-thread time, so the 1.49 s wait ignores time scaling; Take(1) fires
  /// once, and TakeUntilDisable drops the callback if the object is disabled first.
  /// </summary>
  public virtual void OnDestroyed(GameEntity entity, DestroyType type) {
    entity.RemoveGameTeardownListener(this, true);
    entity.RemoveGameDestroyedListener(this, true);
    if (type == DestroyType.BombDestroy) {
      AnimationThrow.Play();
      Observable.Interval(System.TimeSpan.FromSeconds(1.49f), Scheduler.MainThreadIgnoreTimeScale).Take(1).TakeUntilDisable(this).Subscribe(_ => {
        Destroyed();
      });
    } else {
      Destroyed();
    }
  }

  public void OnTeardown(GameEntity entity) {
    entity.RemoveGameTeardownListener(this, true);
    entity.RemoveGameDestroyedListener(this, true);
    Destroyed();
  }

  public virtual void Link(IEntity entity, IContext context) {
    gameObject.Link(entity, context);
    var gameEntity = (GameEntity) entity;
    _entity = gameEntity;
    gameEntity.AddGameTeardownListener(this);
    gameEntity.AddGameDestroyedListener(this);
    transform.position = gameEntity.position.Position;
    transform.SetPositionZ(-2.5f);
  }

  void Start() {
  }

  /// <summary>
  /// The link to the entity is broken before the GameObject is destroyed.
  /// </summary>
  protected void Destroyed() {
    gameObject.Unlink();
    Destroy(gameObject);
  }

  public void OnThrowReward() {
  }
}
