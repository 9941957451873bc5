// Stand-in for I2 Localization's Localize: writes its term's translation into the Text or TMP_Text on its object.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        private static readonly List<Localize> live = new List<Localize>();

        [SerializeField]
        string mTerm;

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize(true);
        }

        // A missing term leaves the text as it is.
        public void OnLocalize(bool Force = false)
        {
            // Force is ignored here, so every call rewrites the text, while I2 without Force skips
            // a text already localized in the current language.
            string translation = LocalizationManager.GetTranslation(mTerm, applyParameters: true, localParametersRoot: gameObject);
            if (translation == null)
            {
                return;
            }
            var tmp = GetComponent<TMP_Text>();
            if (tmp != null)
            {
                tmp.text = translation;
                return;
            }
            var text = GetComponent<Text>();
            if (text != null)
            {
                text.text = translation;
            }
        }

        internal static void LocalizeAll()
        {
            foreach (Localize localize in live.ToArray())
            {
                if (localize != null)
                {
                    localize.OnLocalize(true);
                }
            }
        }

        private void OnEnable()
        {
            live.Add(this);
            OnLocalize();
        }

        private void OnDisable()
        {
            live.Remove(this);
        }
    }
}
