/*
 * Renders one game entity as a dart sprite or mesh and keeps it in step with that entity. Link
 * registers the view for eight kinds of entity events and captures the renderer's starting colour
 * into _oldColor. It also sets up optional slicing components, the trail and one particle system
 * from the entity's data. After that the entity drives the view only through those callbacks.
 * Destroy and teardown both go through unRegister and then Destroyed, and destroy can also spawn
 * an effect that depends on the destroy type.
 */
using Entitas;
using static GameSlash.GameBattleResource;
using static GameSlash.Logic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PigeonCoopToolkit.Effects.Trails;
using iSlash;
using DG.Tweening.Plugins.Options;

public class DartView : MonoBehaviour, IView, IGamePositionListener,
    IGameDestroyedListener, IGameTeardownListener, ICutInfoListener, IDartEffectListener, IDartColorListener, IVelocityListener, IDartFrozenListener
{
    /// <summary>
    /// Read by OnDartColor as the colour to fade back to. It keeps the default Color when neither
    /// renderer exists, but OnDartColor then tweens nothing anyway.
    /// </summary>
    Color _oldColor;
    /// <summary>
    /// Null until Link creates it, which is why OnCutInfo checks it before slicing.
    /// </summary>
    SliceCompView _sliceCompComponent;

    /// <summary>
    /// Only the two cut points reach the slicer; the shape arrays, side flags, interval and power
    /// are not used here.
    /// </summary>
    public void OnCutInfo(GameEntity entity, ShapePoint[] shapePoints1, ShapePoint[] shapePoints2, Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, float cutInverval, float slicePower)
    {
        if (_sliceCompComponent != null) {
            _sliceCompComponent.Slice(point1, point2,this.gameObject);
        }
    }

    public void OnDartColor(GameEntity entity, Color Color, float IntervalTime)
    {
        // SetUpdate(true) runs the sequence on unscaled time, so the tint still plays and reverts
        // while Time.timeScale is slowed or zero.
        Sequence seq = DOTween.Sequence();
        seq.SetUpdate(true);

        // A SpriteRenderer wins over a MeshRenderer, and with neither present the sequence stays
        // empty. Example: IntervalTime 1 gives 0.5 s to the new colour, a 1 s hold and 0.2 s back,
        // 1.7 s in all.
        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null) {
            seq.Append(spriteRenderer.DOColor(Color, 0.5f));
            seq.AppendInterval(IntervalTime);
            seq.Append(spriteRenderer.DOColor(_oldColor, 0.2f));
        } else {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null) {
                // Going through .material gives this object its own material instance, so the tint
                // does not spread to other objects sharing the asset.
                seq.Append(meshRenderer.material.DOColor(Color, 0.5f));
                seq.AppendInterval(IntervalTime);
                seq.Append(meshRenderer.material.DOColor(_oldColor, 0.2f));
            }
        }
    }

    public void OnDartEffect(GameEntity entity, string EffectNodeName)
    {
        // GetComponentsInChildren skips inactive children by default, so a node deactivated in
        // Link cannot be played here. Every match by exact name plays, and no match does nothing.
        foreach (var particleSystem in GetComponentsInChildren<ParticleSystem>()) {
            if (particleSystem.gameObject.name == EffectNodeName) {
                particleSystem.Play();
            }
        }
    }

    public void OnDartFrozen(GameEntity entity)
    {
        // Each call adds another frozen effect instance.
        NodeAutoRotate nodeAuto = GetComponent<NodeAutoRotate>();
        if (nodeAuto != null) {
            nodeAuto.enabled = false;
        }

        GameObject frozenEffect = (GameObject)GameObject.Instantiate(BattleResource.GetAsset<GameObject>("P_Frozen"));
        // Assigning transform.parent keeps the world transform, so local scale and position are
        // reset to sit on the dart at local z -2.
        frozenEffect.transform.parent = this.transform;
        frozenEffect.transform.localScale = Vector3.one;
        frozenEffect.transform.localPosition = Vector3.zero;
        frozenEffect.transform.SetLocalPositionZ(-2f);
    }

    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        // Listeners are removed first so no further callbacks reach this object while it is being
        // destroyed.
        unRegister(entity);
        if (type == DestroyType.BombDestroy) {
            var asset = BattleResource.GetAsset("P_DartSplitEffect");
            var dartSplitEffect = (GameObject)GameObject.Instantiate(asset);
            // The effect is parented to the dart's parent rather than the dart, so it outlives the
            // dart's Destroy. The dart's world x and y are used as its local coordinates there.
            dartSplitEffect.transform.SetParent(this.gameObject.transform.parent);
            dartSplitEffect.transform.localPosition = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, ZCollection.EffectZ);
            _sliceCompComponent.Slice(this.gameObject);

        } else if (type == DestroyType.ItemDestroy) {
            var asset = BattleResource.GetAsset("P_Explosion");
            var dartSplitEffect = (GameObject)GameObject.Instantiate(asset);
            dartSplitEffect.transform.SetParent(this.gameObject.transform.parent);
            dartSplitEffect.transform.localPosition = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, ZCollection.EffectZ);
            _sliceCompComponent.Slice(this.gameObject);
        }

        // Any other destroy type skips the effect and slicing and only destroys the object.
        Destroyed();
    }

    /// <summary>
    /// Z is forced to -1, whereas Link's initial placement from a Vector2 leaves z at 0 until the
    /// first update.
    /// </summary>
    public virtual void OnPosition(GameEntity entity, Vector2 value)
    {
        transform.position = new Vector3(value.x, value.y, -1);
    }

    public void OnTeardown(GameEntity entity)
    {
        unRegister(entity);
        Destroyed();
    }

    public void OnVelocity(GameEntity entity, Vector2 Value)
    {
        // Atan2 gives degrees in the range -180 to 180, so the 270 and -270 bounds never limit.
        // Example: velocity (-1, 1) gives 135° and flips Y; (0, -1) gives -90°, which is not below
        // -90, so Y stays positive; (0, 0) gives 0° and faces right.
        float angle = Mathf.Atan2(Value.y, Value.x) * 180/Mathf.PI;
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        if (angle > 90f && angle <= 270 || angle >= -270f && angle < -90f) {
            // Y scale is negative while moving left and positive otherwise, whatever it was.
            transform.SetLocalScaleY(-Mathf.Abs(transform.localScale.y));
        } else {
            transform.SetLocalScaleY(Mathf.Abs(transform.localScale.y));
        }
    }

    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        GameEntity gameEntity = (GameEntity) entity;
        gameEntity.AddGamePositionListener(this);
        gameEntity.AddGameDestroyedListener(this);
        gameEntity.AddGameTeardownListener(this);
        gameEntity.AddDartEffectListener(this);
        gameEntity.AddDartColorListener(this);
        gameEntity.AddVelocityListener(this);
        gameEntity.AddCutInfoListener(this);
        gameEntity.AddDartFrozenListener(this);

        // A new slicer helper is created per Link, replacing any earlier one.
        _sliceCompComponent = new SliceCompView();
        Vector2 pos = gameEntity.position.Position;
        transform.position = pos;
       
        // The Slicer2D and CircleCollider2D are added only for entities with a dartSlash component
        // whose CanSlash is set; each Link call would add another pair.
        if (gameEntity.hasDartSlash && gameEntity.dartSlash.CanSlash) {
            gameObject.AddComponent<Slicer2D>();
            gameObject.AddComponent<CircleCollider2D>();
        }

        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null) {
            _oldColor = spriteRenderer.color;
        } else {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null) {
                _oldColor = meshRenderer.material.color;
            }
        }

        // dartData feeds only the trail decision below.
        var dartData = GameSlash.Logic.Sharpes.GetDardData(gameEntity.dartInfo.TableID);

        var trail = GetComponentInChildren<SmoothTrail>();
        if (trail != null) {
            bool emit = true;
            // Only the two bomb types with Hierarchy below 3 have emission turned off; a found
            // trail is otherwise set to emit.
            if ((DartType)dartData.DartType == DartType.BOMB_NO_LIMIT || (DartType)dartData.DartType == DartType.BOMB_HP) {
                if (gameEntity.dartInfo.Hierarchy < 3) {
                    emit = false;
                }
            }
            trail.Emit = emit;
        }
        // Only table entry 4 touches the first child particle system: it plays when isToBamboo is
        // set, otherwise its GameObject is deactivated.
        if (gameEntity.dartInfo.TableID == 4) {
            var bambooSystem = GetComponentInChildren<ParticleSystem>();
            if (gameEntity.isToBamboo) {
                if (bambooSystem != null) {
                    bambooSystem.Play();
                }
            } else if (bambooSystem != null) {
                bambooSystem.gameObject.SetActive(false);
            }
        }
    }

    protected void Destroyed()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Removes the same eight listeners that Link adds; it is public, so it can also be called from
    /// outside.
    /// </summary>
    public void unRegister(GameEntity entity)
    {
        gameObject.Unlink();
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGamePositionListener(this);
        entity.RemoveGameTeardownListener(this);
        entity.RemoveCutInfoListener(this);
        entity.RemoveDartEffectListener(this);
        entity.RemoveDartColorListener(this);
        entity.RemoveVelocityListener(this);
        entity.RemoveDartFrozenListener(this);
    }
}
