/*
 * Reports a payment result with a PayType and LitJson data; inside GameSlash this name means this
 * class, not the global PayEventArgs, and each has its own EventId.
 */
using GameFramework.Event;
using LitJson;

namespace GameSlash
{
    public class PayEventArgs : GameEventArgs
    {
        public PayEventArgs(bool _success, PayType _type, JsonData data)
        {
            isSuccess = _success;
            payType = _type;
            param = data;
        }

        public bool isSuccess { get; private set; }
        public PayType payType { get; private set; }
        public JsonData param { get; private set; }

        public override void Clear()
        {
        }

        public static readonly int EventId = typeof(PayEventArgs).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }
    }
}
