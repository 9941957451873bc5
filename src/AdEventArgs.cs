/*
 * Carries an ad result, its Ad.AD_Type and whether it succeeded; Ad.AD_Type is reached through the
 * using static import of GameSlash.Logic.
 */
using GameFramework.Event;
using static GameSlash.Logic;

public class AdEventArgs : GameEventArgs
{
    public static int EventId = typeof(AdEventArgs).GetHashCode();

    public AdEventArgs(Ad.AD_Type type,bool isSuccess)
    {
        this.type = type;
        this.isSuccess = isSuccess;
    }

    public bool isSuccess { get; private set; }
    public Ad.AD_Type type { get; private set; }

    public override int Id
    {
        get { return EventId; }
    }
    
    public override void Clear()
    {
    }
}
