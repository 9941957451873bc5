/*
 * A payload-free event; handlers match it by EventId, taken once from the type's hash code, and
 * receive no data beyond the fact that it fired.
 */
using GameFramework.Event;

namespace Game
{
    public class GameBattleVideoRewardEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(GameBattleVideoRewardEventArgs).GetHashCode();

        public GameBattleVideoRewardEventArgs()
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
