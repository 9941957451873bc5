/*
 * Reports remaining and total area, with remainArea passed before totalArea; a receiver dividing
 * them gets, for a remaining 30 of 120, a fraction of 0.25.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleSliceEvent : GameEventArgs
    {
        public static int EventId = typeof(BattleSliceEvent).GetHashCode();

        public BattleSliceEvent(float remainArea,float totalArea)
        {
            RemainArea = remainArea;
            TotalArea = totalArea;
        }

        public float TotalArea { get; private set; }
        public float RemainArea { get; private set; }

        public override int Id
        {
            get { return EventId; }
        }
        public override void Clear()
        {
        }
    }
}
