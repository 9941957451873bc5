/*
 * Shows a short localized tip, then plays its "move" animation. The tip is either a plain term, or
 * a term plus one named parameter and value. TipWindowManager closes it when OnHideTip is called.
 */
using UnityEngine;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using TMPro;
using UnityEngine.UI;

namespace GameSlash
{
    public class TipUIContext : SlashUIFramework.UIContext
    {
        public TipUIContext():base(UINameConst.TipMessageUI,UIFormat.UI_Message)
        {
        }
    }

    /// <summary>
    /// Holds the term to show plus one parameter name and the value to put in for it.
    /// </summary>
    public class TipParam
    {
        public string term;
        public string param;
        public string value;

        public TipParam(string _term,string _param,string _value)
        {
            term = _term;
            param = _param;
            value = _value;
        }
    }

    public class TipUIForm : UGuiFormLogic
    {
        [SerializeField] 
        private TextMeshProUGUI mTipText;
        protected override internal void OnOpen(object userData)
        {
            base.OnOpen(userData);
            SlashUIFramework.TipWindowData data = (SlashUIFramework.TipWindowData)userData;
            if(data != null)
            {
                // Exact type checks are used, so subclasses and any other payload leave the text
                // untouched, while the animation still plays.
                if(data.UserData.GetType() == typeof(string))
                {
                    string term = (string)data.UserData;
                    GameEntry.LocalizeComponent.SetLocalizeTerm(mTipText.gameObject, term);
                } else if(data.UserData.GetType() == typeof(TipParam))
                {
                    TipParam param = (TipParam)(data.UserData);
                    GameEntry.LocalizeComponent.SetLocalizeTerm(mTipText.gameObject, param.term.ToString());

                    // The parameter is set after the term so it applies to the newly set text.
                    GameEntry.LocalizeComponent.SetParam(mTipText, param.param, param.value);
                }
            }

            DoPlay("move");
        }

        protected override internal void OnClose(object userData)
        {
            base.OnClose(userData);
            // Rewinding means the next DoPlay("move") starts from the beginning.
            RewindAnimation();
        }

        public void OnHideTip()
        {
            SlashUIFramework.TipWindowManager.Instance.CloseTip(this);
        }
    }
}
