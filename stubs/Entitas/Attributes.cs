// Stand-in for Entitas' code generation attributes: markers read by the (absent) generator, no behaviour.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    public class ContextAttribute : Attribute
    {
        public readonly string contextName;

        public ContextAttribute(string contextName)
        {
            this.contextName = contextName;
        }
    }

    public class UniqueAttribute : Attribute
    {
    }

    public enum EventTarget
    {
        Any,
        Self
    }

    /// <summary>
    /// Entitas' EventAttribute also takes an event type and a priority.
    /// </summary>
    public class EventAttribute : Attribute
    {
        public readonly EventTarget eventTarget;

        public EventAttribute(EventTarget eventTarget)
        {
            this.eventTarget = eventTarget;
        }
    }

    public class EntityIndexAttribute : Attribute
    {
    }

    public class PrimaryEntityIndexAttribute : Attribute
    {
    }
}
