// Stand-in for GameFramework's events: event args bases and the queued event pool.
using System;
using System.Collections.Generic;

namespace GameFramework
{
    public abstract class GameFrameworkEventArgs : EventArgs
    {
        /// <summary>Drops the event's data once it has been handled.</summary>
        public abstract void Clear();
    }

    public abstract class BaseEventArgs : GameFrameworkEventArgs
    {
        public abstract int Id { get; }
    }

    /// <summary>Handlers by event id; fired events wait for the next Update, then go out in order.</summary>
    public sealed class EventPool<T> where T : BaseEventArgs
    {
        private readonly Dictionary<int, List<EventHandler<T>>> m_Handlers = new Dictionary<int, List<EventHandler<T>>>();
        private readonly Queue<KeyValuePair<object, T>> m_Events = new Queue<KeyValuePair<object, T>>();

        public void Subscribe(int id, EventHandler<T> handler)
        {
            if (!m_Handlers.TryGetValue(id, out List<EventHandler<T>> handlers))
            {
                handlers = new List<EventHandler<T>>();
                m_Handlers.Add(id, handlers);
            }

            handlers.Add(handler);
        }

        public void Unsubscribe(int id, EventHandler<T> handler)
        {
            if (m_Handlers.TryGetValue(id, out List<EventHandler<T>> handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Fire(object sender, T e)
        {
            m_Events.Enqueue(new KeyValuePair<object, T>(sender, e));
        }

        public void FireNow(object sender, T e)
        {
            if (m_Handlers.TryGetValue(e.Id, out List<EventHandler<T>> handlers))
            {
                // A handler may unsubscribe others (or itself) while the event goes out.
                foreach (EventHandler<T> handler in handlers.ToArray())
                {
                    if (handlers.Contains(handler))
                    {
                        handler(sender, e);
                    }
                }
            }

            e.Clear();
        }

        /// <summary>Sends every queued event, including those fired by the handlers meanwhile.</summary>
        public void Update()
        {
            while (m_Events.Count > 0)
            {
                KeyValuePair<object, T> pair = m_Events.Dequeue();
                FireNow(pair.Key, pair.Value);
            }
        }
    }
}

namespace GameFramework.Event
{
    public abstract class GameEventArgs : BaseEventArgs
    {
    }
}
