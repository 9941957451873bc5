// Stand-in for Entitas.Unity's EntityLink: ties a GameObject to an entity, which it retains while linked.
using Entitas;
using UnityEngine;

namespace Entitas.Unity
{
    /// <summary>
    /// Unlike Entitas, which logs a warning when an EntityLink is destroyed while still linked,
    /// this stub has no OnDestroy, so the entity silently stays retained.
    /// </summary>
    public class EntityLink : MonoBehaviour
    {
        public IEntity entity { get; private set; }
        public IContext context { get; private set; }

        public void Link(IEntity entity, IContext context)
        {
            if (this.entity != null)
                throw new EntitasException("EntityLink on " + gameObject.name + " is already linked to " + this.entity + "!", "Unlink it first.");
            this.entity = entity;
            this.context = context;
            entity.Retain(this);
        }

        public void Unlink()
        {
            if (entity == null)
                throw new EntitasException("EntityLink on " + gameObject.name + " is already unlinked!", null);
            entity.Release(this);
            entity = null;
            context = null;
        }
    }
}

// In the global namespace: some views call these without `using Entitas.Unity;`.
public static class EntityLinkExtension
{
    public static Entitas.Unity.EntityLink Link(this GameObject gameObject, IEntity entity, IContext context)
    {
        var link = gameObject.GetComponent<Entitas.Unity.EntityLink>();
        if (link == null)
            link = gameObject.AddComponent<Entitas.Unity.EntityLink>();
        link.Link(entity, context);
        return link;
    }

    public static void Unlink(this GameObject gameObject)
    {
        gameObject.GetComponent<Entitas.Unity.EntityLink>().Unlink();
    }
}
