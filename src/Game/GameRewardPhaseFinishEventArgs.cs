/*
 * A payload-free event; subscribers match it by EventId and receive no data, so any detail about
 * the finished phase must come from shared state.
 */
using GameFramework.Event;

namespace Game
{
    public class GameRewardPhaseFinishEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(GameRewardPhaseFinishEventArgs).GetHashCode();

        public GameRewardPhaseFinishEventArgs()
        {
        }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }
    }
}
