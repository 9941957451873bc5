// Stand-in for I2 Localization's LocalizationParamsManager: named values for "{[NAME]}" in translations.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    // Every enabled manager serves every text, as the game keeps its one manager on the GameEntry object.
    public class LocalizationParamsManager : MonoBehaviour
    {
        private static readonly List<LocalizationParamsManager> enabledManagers = new List<LocalizationParamsManager>();

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        // Re-localizes only a text on this object: a text elsewhere takes the value when it is localized next, so the
        // texts a caller filled one after another with different values (the stage rows' "Info") keep their own.
        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            values[ParamName] = ParamValue;
            Localize text = GetComponent<Localize>();
            if (localize && text != null)
            {
                text.OnLocalize(true);
            }
        }

        internal static string Apply(string translation)
        {
            foreach (LocalizationParamsManager manager in enabledManagers)
            {
                foreach (KeyValuePair<string, string> pair in manager.values)
                {
                    translation = translation.Replace("{[" + pair.Key + "]}", pair.Value);
                }
            }
            return translation;
        }

        private void OnEnable()
        {
            enabledManagers.Add(this);
        }

        private void OnDisable()
        {
            enabledManagers.Remove(this);
        }
    }
}
