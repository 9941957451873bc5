/*
 * Implements ILogService on top of GameFramework's static Log. The Debug overloads have empty
 * bodies, so debug messages are dropped, while every Info, Warning, Error and Fatal overload
 * passes its message, or its format and arguments, unchanged to the Log call of the same level.
 * Callers can therefore switch between ILogService and Log without any change in output, apart
 * from debug.
 */
using GameFramework;

public class LogService : ILogService
{

    public LogService()
    {

    }

    /// <summary>
    /// None of the six Debug forms writes anything, whatever arguments they receive.
    /// </summary>
    public void Debug(object message)
    {
    }

    public void Debug(string message)
    {
    }

    public void Debug(string format, object arg0)
    {
    }

    public void Debug(string format, object arg0, object arg1)
    {
    }

    public void Debug(string format, object arg0, object arg1, object arg2)
    {
    }

    public void Debug(string format, params object[] args)
    {
    }

    /// <summary>
    /// Object messages go to Log's object overload; no formatting is done here.
    /// </summary>
    public void Info(object message)
    {
        Log.Info(message);
    }

    public void Info(string message)
    {
        Log.Info(message);
    }

    public void Info(string format, object arg0)
    {
        Log.Info(format, arg0);
    }

    public void Info(string format, object arg0, object arg1)
    {
        Log.Info(format, arg0, arg1);
    }

    public void Info(string format, object arg0, object arg1, object arg2)
    {
        Log.Info(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// The params form hands the array on as it is, so formatting is left to Log.
    /// </summary>
    public void Info(string format, params object[] args)
    {
        Log.Info(format, args);
    }

    public void Warning(object message)
    {
        Log.Warning(message);
    }

    public void Warning(string message)
    {
        Log.Warning(message);
    }

    public void Warning(string format, object arg0)
    {
        Log.Warning(format, arg0);
    }

    public void Warning(string format, object arg0, object arg1)
    {
        Log.Warning(format, arg0, arg1);
    }

    public void Warning(string format, object arg0, object arg1, object arg2)
    {
        Log.Warning(format, arg0, arg1, arg2);
    }

    public void Warning(string format, params object[] args)
    {
        Log.Warning(format, args);
    }

    /// <summary>
    /// Error forwards exactly like Info and Warning; only the level differs.
    /// </summary>
    public void Error(object message)
    {
        Log.Error(message);
    }

    public void Error(string message)
    {
        Log.Error(message);
    }

    public void Error(string format, object arg0)
    {
        Log.Error(format, arg0);
    }

    public void Error(string format, object arg0, object arg1)
    {
        Log.Error(format, arg0, arg1);
    }

    public void Error(string format, object arg0, object arg1, object arg2)
    {
        Log.Error(format, arg0, arg1, arg2);
    }

    public void Error(string format, params object[] args)
    {
        Log.Error(format, args);
    }

    /// <summary>
    /// Fatal forwards like the other levels; any effect beyond logging depends on Log.
    /// </summary>
    public void Fatal(object message)
    {
        Log.Fatal(message);
    }

    public void Fatal(string message)
    {
        Log.Fatal(message);
    }

    public void Fatal(string format, object arg0)
    {
        Log.Fatal(format, arg0);
    }

    public void Fatal(string format, object arg0, object arg1)
    {
        Log.Fatal(format, arg0, arg1);
    }

    public void Fatal(string format, object arg0, object arg1, object arg2)
    {
        Log.Fatal(format, arg0, arg1, arg2);
    }

    public void Fatal(string format, params object[] args)
    {
        Log.Fatal(format, args);
    }

}
