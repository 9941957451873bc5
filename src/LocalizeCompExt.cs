/*
 * Framework component that pushes I2 Localization parameters into UI texts. Start makes sure this
 * GameObject has a LocalizationParamsManager, adding one if absent, so SetParam must not run
 * before Start. Each SetParam overload finds the Localize component on the given text, writes the
 * parameter value into this component's manager and calls OnLocalize to refresh the text; a text
 * without Localize only logs an error. SetLocalizeTerm changes the term on a GameObject that has a
 * Localize component and silently ignores any other.
 */
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class LocalizeCompExt  : GameFrameworkComponent 
{
    private I2.Loc.LocalizationParamsManager localizationParamsManager;
    public LocalizeCompExt()
    {
    }
    private void Start( )
    {
        localizationParamsManager = this.GetComponent<I2.Loc.LocalizationParamsManager>();
        if (localizationParamsManager == null)
        {
            localizationParamsManager = this.gameObject.AddComponent<I2.Loc.LocalizationParamsManager>();
        }
    }
    public void SetParam(Text _text, string param, string paramVal )
    {
        var localize = _text.GetComponent<I2.Loc.Localize>();
        if (localize)
        {
            string baseTxt = I2.Loc.LocalizationManager.GetTranslation(localize.Term);
            // A null or empty parameter name skips the write but the text is still refreshed.
            if (!string.IsNullOrEmpty(param))
            {
                this.localizationParamsManager.SetParameterValue(param, paramVal);
            }
            localize.OnLocalize();
        }
        else
        {
            GameFramework.Log.Error("{0} Not Found I2Localize Compnent,Please Add!",_text.name);
        }
        
    }
    
    public void SetParam(TMPro.TextMeshProUGUI _text, string param, string paramVal)
    {
        var localize = _text.GetComponent<I2.Loc.Localize>();
        if (localize)
        {
            string baseTxt = I2.Loc.LocalizationManager.GetTranslation(localize.Term);
            if (!string.IsNullOrEmpty(param))
            {
                this.localizationParamsManager.SetParameterValue(param, paramVal);
            }
            localize.OnLocalize();
        }
        else
        {
            GameFramework.Log.Error("{0} Not Found I2Localize Compnent,Please Add!",_text.name);
        }
    }
    public void SetLocalizeTerm(UnityEngine.GameObject go,string term)
    {
        var localize = go.GetComponent<I2.Loc.Localize>();
        if (localize != null)
        {
            localize.Term = term;
        }
    }
}
