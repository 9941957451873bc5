/*
 * Reports a payment result as an int code and an untyped message; receivers cast Msg, and code
 * inside GameSlash resolves PayEventArgs to its own class instead.
 */
using GameFramework.Event;

public class PayEventArgs : GameEventArgs
{
    public static int EventId = typeof(PayEventArgs).GetHashCode();
    public PayEventArgs(int code, object msg)
    {
        Code = code;
        Msg = msg;
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get
        {
            return EventId;
        }
    }

    public int Code { get; private set; }

    public object Msg { get; private set; }


}
