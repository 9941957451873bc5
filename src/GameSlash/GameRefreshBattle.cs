/*
 * Carries an untyped payload in a public userData field; receivers cast it to the sender's type,
 * and it is null if the sender passed null.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class GameRefreshBattle : GameEventArgs
    {
        public static readonly int EventId = typeof(GameRefreshBattle).GetHashCode();

        public object userData;

        public GameRefreshBattle(object data)
        {
            userData = data;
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
