using System;
using System.Collections.Generic;
using GameFramework.Event;

public class TutorialEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(TutorialEventArgs).GetHashCode();

    private string operat;
    private Dictionary<string, string> param;

    public TutorialEventArgs(string operat, Dictionary<string, string> param = null)
    {
        this.param = param;
        this.operat = operat;
    }

    /// <summary>
    /// Returns false when there are no params; the typed getters below do not check and throw on a
    /// missing key or null params.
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
        // Parsing uses the current culture, so a float such as "1.5" may fail in locales that use
        // a comma.
        return Int32.Parse(param[key]);
    }
    public float GetFloatParam(string key)
    {
        return Single.Parse(param[key]);
    }
    public double GetDoubleParam(string key)
    {
        return Double.Parse(param[key]);
    }
    public bool GetBoolParam(string key)
    {
        return Boolean.Parse(param[key]);
    }

    public Dictionary<string, string> Params => param;

    public string Operation => operat;


    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
