// Stand-in for UnityGameFramework's EventComponent: the game's event pool, sent out in its Update.
using System;
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly EventPool<GameEventArgs> m_EventPool = new EventPool<GameEventArgs>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            m_EventPool.Subscribe(id, handler);
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            m_EventPool.Unsubscribe(id, handler);
        }

        /// <summary>Queues the event; its handlers get it in the next Update.</summary>
        public void Fire(object sender, GameEventArgs e)
        {
            m_EventPool.Fire(sender, e);
        }

        private void Update()
        {
            m_EventPool.Update();
        }
    }
}
