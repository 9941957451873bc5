/*
 * Holds the tutorial views that are linked to a tutorial-step entity. The abstract base subscribes
 * to tutorial events on link and unsubscribes on destroy or teardown. When an event's operation
 * matches the step's "event" parameter, the base marks the entity destroyed. The hand view moves a
 * hand sprite from the step's from point to its to point in a loop while the battle runs, and the
 * red line view draws a fixed dotted line with a marker near its middle.
 */
using System;
using Entitas.Unity;
using GameSlash;
using UnityEngine;
using Event = GameFramework.Event.GameEventArgs;

public abstract class ABSTutorialView : AbstractView {

  protected GameEntity _entity;

  public override void Link(IEntity entity, IContext context) {
    base.Link(entity, context);
    _Camera = GameObject.FindGameObjectWithTag("MainCamera")
          .GetComponent<Camera>();
    var gameEntity = (GameEntity) entity;
    _entity = gameEntity;
    // _entity is set before subscribing because OnTutorialEvent reads the entity's tutorial step.
    GameEntry.Event.Subscribe(TutorialEventArgs.EventId, OnTutorialEvent);
  }

  /// <summary>
  /// The handler is unsubscribed before base handling, so a destroyed view stops reacting to
  /// tutorial events.
  /// </summary>
  public override void OnDestroyed(GameEntity entity, DestroyType type) {
    GameEntry.Event.Unsubscribe(TutorialEventArgs.EventId, OnTutorialEvent);
    base.OnDestroyed(entity, type);
  }

  public override void OnTeardown(GameEntity entity) {
    GameEntry.Event.Unsubscribe(TutorialEventArgs.EventId, OnTutorialEvent);
    base.OnTeardown(entity);
  }

  private Camera _Camera;

  /// <summary>
  /// Takes the world point at screen pixel (0, pixelHeight), the top-left corner, and returns its x
  /// relative to this object.
  /// </summary>
  private float GetCameraLeftX() {
    var p = _Camera.ScreenToWorldPoint(new Vector3(0, _Camera.pixelHeight,
          _Camera.nearClipPlane));
    return p.x - transform.position.x;
  }

  private float GetCameraRightX() {
    var p = _Camera.ScreenToWorldPoint(new Vector3(1, _Camera.pixelHeight,
          _Camera.nearClipPlane));
    UnityEngine.Debug.Log(p.x + " - " + transform.position.x);
    var p2 = _Camera.ScreenToWorldPoint(new Vector3(0, _Camera.pixelHeight,
          _Camera.nearClipPlane));
    return Math.Abs(p2.x) + Math.Abs(transform.position.x);
  }

  /// <summary>
  /// Steps without an "event" parameter are never ended here. A match adds a NormalDestroy, which
  /// reaches OnDestroyed and unsubscribes the handler.
  /// </summary>
  protected void OnTutorialEvent(object sender, Event e) {
    var args = (TutorialEventArgs) e;
    var info = _entity.tutorialStep.Info;
    if (info.HasParam("event") && info.GetStringParam("event") == args.Operation) {
      _entity.AddDestroyed(DestroyType.NormalDestroy);
    }
  }

}

public class TutorialHandView : ABSTutorialView {
  private ITimeService _TimeService;

  public SpriteRenderer _SpriteHand;
  public SpriteRenderer _SpriteDotLine;

  private float speed;

  public override void Link(IEntity entity, IContext context) {
    base.Link(entity, context);
    _TimeService = Services.Singleton.TimeService;
    var info = _entity.tutorialStep.Info;

    speed = info.GetFloatParam("speed");
    from = new Vector3(info.GetFloatParam("fromX"), info.GetFloatParam("fromY"));
    to = new Vector3(info.GetFloatParam("toX"), info.GetFloatParam("toY"));

    transform.SetPositionX(from.x);
    transform.SetPositionY(from.y);

    // p1 - p2 equals from - to plus twice the offset, so it points along the same direction. The
    // dotted line's angle is measured on that direction, with 180 degrees added.
    Vector2 offset = (from - to).normalized * 0.5f;
    Vector2 p1 = from + offset;
    Vector2 p2 = to - offset;
    _SpriteDotLine.transform.localRotation = Quaternion.Euler(0, 0, iSlash.SlashMath.Angle2D(1, 0, p1.x - p2.x, p1.y - p2.y) + 180f);
  }

  private Vector2 from, to;

  /// <summary>
  /// The hand stays frozen whenever the battle state is not Battle_Running.
  /// </summary>
  private void Update() {
    if (Contexts.sharedInstance.gameInfo.stateInfo.State != BattleState.Battle_Running) {
      return;
    }
    // Each frame, the hand moves speed times the time service's speed toward the end point. When
    // it reaches the end, it jumps back to the start, so the gesture loops.
    Vector2 p = Vector2.MoveTowards(_SpriteHand.transform.position, to,
          _TimeService.GetTimeSpeed() * speed);
    if (p == to) {
      _SpriteHand.transform.position = from;
    } else {
      _SpriteHand.transform.position = p;
    }
    // The dotted line's length follows the hand, equal to its distance from the start point.
    var v = Vector2.Distance(from, _SpriteHand.transform.position);
    _SpriteDotLine.size = new Vector2(v, _SpriteDotLine.size.y);
  }
}

public class TutorialRedLineView : ABSTutorialView {
  public SpriteRenderer _SpriteRed;
  public SpriteRenderer _SpriteDotLine;

  public override void Link(IEntity entity, IContext context) {
    base.Link(entity, context);

    var info = _entity.tutorialStep.Info;

    var from = new Vector3(info.GetFloatParam("fromX"), info.GetFloatParam("fromY"));
    var to = new Vector3(info.GetFloatParam("toX"), info.GetFloatParam("toY"));
    transform.SetPositionX(from.x);
    transform.SetPositionY(from.y);
    Vector3 offset = (from - to).normalized * 0.5f;
    Vector2 p1 = from + offset;
    Vector2 p2 = to - offset;

    _SpriteDotLine.transform.localRotation = Quaternion.Euler(0, 0, iSlash.SlashMath.Angle2D(1, 0, p1.x - p2.x, p1.y - p2.y) + 180f);
    // The dotted line spans the full distance between the two points, because this view does not
    // animate.
    var v = Vector2.Distance(from, to);
    _SpriteDotLine.size = new Vector2(v, _SpriteDotLine.size.y);

    var vec = to - from;
    Vector2 p = Vector2.zero;
    // The offset is applied only when both offsetX and offsetY are present; otherwise it stays
    // zero.
    if (info.HasParam("offsetX") && info.HasParam("offsetY")) {
      p = new Vector2(info.GetFloatParam("offsetX"),
            info.GetFloatParam("offsetY"));
    }
    // The marker sits at half of to minus from, relative to this object placed at from, which is
    // the midpoint. For example, from (0,0) to (4,2) with no offset gives (2,1).
    _SpriteRed.transform.localPosition = new Vector2(vec.x / 2, vec.y / 2) + p;
  }

}
