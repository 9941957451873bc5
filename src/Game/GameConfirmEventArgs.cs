/*
 * Reports a confirm answer as IsOk plus an optional Tag string; when the tag argument is left out,
 * Tag is the empty string rather than null.
 */
using GameFramework.Event;

namespace Game
{
    public class GameConfirmEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(GameConfirmEventArgs).GetHashCode();

        public GameConfirmEventArgs(bool isOk, string tag = "")
        {
            IsOk = isOk;
            Tag = tag;
        }

        public bool IsOk { get; private set; }
        public string Tag { get; private set; }

        public override int Id
        {
            get { return EventId; }
        }
        public override void Clear()
        {
        }
    }
}
