/*
 * Carries a tutorial operation name and an optional string map, with typed getters that parse
 * values on demand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameFramework.Event;

public class TutorialEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(TutorialEventArgs).GetHashCode();

    private string operation;
    private Dictionary<string, string> param;

    public TutorialEventArgs(string operation, Dictionary<string, string> param = null)
    {
        this.param = param;
        this.operation = operation;
    }

    /// <summary>
    /// Only this method tolerates a null map; call it before the getters, which index the map
    /// directly and throw when it is null or lacks the key.
    /// </summary>
    public bool HasParam(string key)
    {
        if (param == null) {
            return false;
        }
        return param.ContainsKey(key);
    }

    public string GetStringParam(string key)
    {
        return param[key];
    }
    public int GetIntParam(string key)
    {
        // Parsing ignores the device's culture: parameters are written with dotted decimals.
        return Int32.Parse(param[key], CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// InvariantCulture makes "2.5" parse as 2.5 on every device, whatever its own decimal
    /// separator.
    /// </summary>
    public float GetFloatParam(string key)
    {
        return Single.Parse(param[key], CultureInfo.InvariantCulture);
    }
    public double GetDoubleParam(string key)
    {
        return Double.Parse(param[key], CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Boolean.Parse accepts true or false in any letter case; values such as 1 or yes throw a
    /// FormatException.
    /// </summary>
    public bool GetBoolParam(string key)
    {
        return Boolean.Parse(param[key]);
    }

    /// <summary>
    /// Returns the stored map itself, possibly null, so changes made through it affect later getter
    /// calls.
    /// </summary>
    public Dictionary<string, string> Params => param;

    public string Operation => operation;


    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
