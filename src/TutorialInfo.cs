/*
 * Holds a tutorial step's type and string parameters and converts one on each read; the getters
 * index the dictionary directly, so a missing key or a null dictionary throws, and HasParam is the
 * check to make first.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One tutorial step: its type and its text parameters, read through the typed getters.
/// </summary>
public class TutorialInfo
{
    public TutorialType type { get; set; }
    public Dictionary<string, string> param { get; set; }

    public TutorialInfo(TutorialType type, Dictionary<string, string> param)
    {
        this.type = type;
        this.param = param;
    }

    public bool HasParam(string key)
    {
        return param != null && param.ContainsKey(key);
    }

    public string GetStringParam(string key)
    {
        return param[key];
    }

    public int GetIntParam(string key)
    {
        // Invariant culture, so "1.5" and "2" parse the same whatever the device locale.
        return int.Parse(param[key], CultureInfo.InvariantCulture);
    }

    public float GetFloatParam(string key)
    {
        return float.Parse(param[key], CultureInfo.InvariantCulture);
    }

    public bool GetBoolParam(string key)
    {
        return bool.Parse(param[key]);
    }
}
