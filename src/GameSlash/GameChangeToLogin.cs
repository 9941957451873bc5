/*
 * A payload-free event; handlers receive no data and match it by EventId, which is readonly and
 * taken from the type's hash code.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class GameChangeToLogin : GameEventArgs
    {
        public static readonly int EventId = typeof(GameChangeToLogin).GetHashCode();

        public GameChangeToLogin()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {
        }
    }
}
