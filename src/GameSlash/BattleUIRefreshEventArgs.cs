/*
 * Wraps an untyped payload for a battle UI refresh; userData has a public setter, so a handler may
 * replace it, and receivers must cast it to the sender's type.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleUIRefreshEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(BattleUIRefreshEventArgs).GetHashCode();

        public BattleUIRefreshEventArgs(object userData)
        {
            this.userData = userData;
        }

        public override void Clear()
        {
        }

        public object userData { get; set; }

        public override int Id
        {
            get { return EventId; }
        }
    }
}
