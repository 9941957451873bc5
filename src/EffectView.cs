/*
 * Places a render entity's effect GameObject at the entity's position and heading, then removes it
 * when the entity ends. Link registers the teardown and destroy listeners. On destroy both are
 * removed and a TimeRemover calls Destroyed five seconds later, letting the effect keep playing.
 * On teardown the object is destroyed at once.
 */
using Entitas;
using static GameSlash.GameBattleResource;
using UnityEngine;
using UnityEngine.UI;

public class EffectView : MonoBehaviour, IView, IRenderTeardownListener, IRenderDestroyedListener
{
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        RenderEntity gameEntity = (RenderEntity) entity;
        gameEntity.AddRenderTeardownListener(this);
        gameEntity.AddRenderDestroyedListener(this);
        Vector2 pos = gameEntity.position.Position;
        transform.position = new Vector3(pos.x, pos.y, ZCollection.EffectZ);
        if (gameEntity.hasHeading) {
            // Heading is offset by 90 degrees about z, so a heading of 0 gives a rotation of 90.
            transform.localRotation = Quaternion.Euler(0f, 0f, gameEntity.heading.Value + 90);
        }
    }

    /// <summary>
    /// Virtual so subclasses can change how a destroyed effect is removed.
    /// </summary>
    public virtual void OnDestroyed(RenderEntity entity, DestroyType type)
    {
        entity.RemoveRenderDestroyedListener(this);
        entity.RemoveRenderTeardownListener(this);
        gameObject.Unlink();
        // Duration 5 and the handler delay destruction; the object is already unlinked, so no
        // entity events reach it meanwhile.
        var remover = gameObject.AddComponent<TimeRemover>();
        remover.Duration = 5;
        remover.Handler += new TimeRemover.DestroyHandler(Destroyed);
    }

    protected void Destroyed()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void OnTeardown(RenderEntity entity)
    {
        entity.RemoveRenderDestroyedListener(this);
        entity.RemoveRenderTeardownListener(this);
        gameObject.Unlink();
        Destroyed();
    }
}
