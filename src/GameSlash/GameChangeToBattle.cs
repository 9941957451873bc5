/*
 * Carries level data as an untyped object in LevelData, which despite its name is not the
 * GameSlash.LevelData class; receivers cast it to what the sender passed.
 */
using GameFramework;
using GameFramework.Event;

namespace GameSlash
{
    public class GameChangeToBattle : GameEventArgs
    {
        public static readonly int EventId = typeof(GameChangeToBattle).GetHashCode();

        public object LevelData { get; private set; }

        public GameChangeToBattle(object level)
        {
            LevelData = level;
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
