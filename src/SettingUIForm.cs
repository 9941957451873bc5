/*
 * Runs the settings window: music, sound and vibration toggles, a language dropdown and a help
 * link. On open, it builds the dropdown from the localization sources and subscribes to the
 * setting streams, which swap on/off icons and mute sound groups until the form is disabled.
 * Toggle handlers flip the stored setting and recolour its button. OnClose removes the dropdown
 * listener that OnOpen adds on every open.
 */
using System;
using System.Collections.Generic;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using static GameSlash.Logic;
using I2.Loc;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using SlashUIFramework;
using TMPro;
using DG.Tweening;

public class SettingUIContext : UIContext
{
    public SettingUIContext() : base(UINameConst.SettingUI, UIFormat.UI_Form)
    {

    }
}

public class SettingUIForm : UGuiFormLogic
{

    public Image ImageBackground;

    private readonly Color gray = new Color(0.7137255f, 0.7372549f, 0.78431374f);
    private readonly Color green = new Color(0.28235295f, 0.7764706f, 0.21176471f);
    [SerializeField]
    private TextMeshProUGUI currentLanguage;
    [SerializeField]
    private TMP_Dropdown languageDropdown;
    /// <summary>
    /// Icon names are matched to dropdown options by position, so the first option gets the first
    /// name.
    /// </summary>
    private string[] LanguageIcons = new string[]
    {
        "U_ENGLISH",
        "U_jiantizhongwen",
        "U_fantizhongwen"
    };
    private DOTweenAnimation[] mUIAnimations;

    [SerializeField]
    private Image musicImage;

    [SerializeField]
    private GameObject musicOffImageObj;

    [SerializeField]
    private GameObject musicOnImageObj;

    [SerializeField]
    private Image soundImage;

    [SerializeField]
    private GameObject soundOffImageObj;

    [SerializeField]
    private GameObject soundOnImageObj;
    [SerializeField]
    private Image vibrateImage;
    [SerializeField]
    private GameObject vibrateOffImageObj;
    [SerializeField]
    private GameObject vibrateOnImageObj;
    private List<string> languages;

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // InitLanguage sets the dropdown value before the listener below is added, so that initial
        // selection doesn't write back to the settings.
        InitLanguage();
        ImageBackground.color = GameLevelPhase.CurrBattleBKColor();

        // TakeUntilDisable ends each of these subscriptions once the form is disabled.
        Data.Setting._SwitchMuteMusic
           .TakeUntilDisable(this)
           .Subscribe(isMute =>
           {
               musicOnImageObj.SetActive(!isMute);
               musicOffImageObj.SetActive(isMute);
               GameEntry.Sound.Mute("Music", isMute);
           });

        Data.Setting._SwitchMuteSound
            .TakeUntilDisable(this)
            .Subscribe(isMute =>
            {
                soundOnImageObj.SetActive(!isMute);
                soundOffImageObj.SetActive(isMute);
                GameEntry.Sound.Mute("UISound", isMute);
            });

        Data.Setting._SwitchVibrate
            .TakeUntilDisable(this)
            .Subscribe(isOpen =>
            {
                vibrateOnImageObj.SetActive(isOpen);
                vibrateOffImageObj.SetActive(!isOpen);
            });

        languageDropdown.onValueChanged.AddListener(delegate (int index)
        {
            // The index maps straight into languages because the options were added from that same
            // list in the same order.
            string language = languages[index];
            Data.Setting.SelectLanguage = language;
            LocalizationManager.CurrentLanguage = language;
            ResetDropDownLanguage();
        });
        // Buttons start grey when the option is off and green when it is on; vibration passes the
        // negated flag to fit that mapping.
        ChangeBackGround(soundImage, Data.Setting.isMuteSound);
        ChangeBackGround(musicImage, Data.Setting.isMuteMusic);
        ChangeBackGround(vibrateImage, !Data.Setting.isOpenVibrate);
        Observable
            .Interval(TimeSpan.FromSeconds(0.2f))
            .TakeUntilDisable(this)
            .Take(1)
            .Subscribe(_ => QuitMaskHandler());
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        // OnOpen adds a new listener on every open, so removing them here stops handlers from
        // piling up.
        languageDropdown.onValueChanged.RemoveAllListeners();
    }

    public void OnHelpButtonClick()
    {
        Application.OpenURL("mailto:support@helpdesk.example");
    }
    public void OnNotificationClick()
    {
        // Only the stored flag changes; nothing on this form reflects it.
        Data.Setting.isOpenNotification = !Data.Setting.isOpenNotification;
    }

    public void OnVibrateClick()
    {
        Data.Setting.isOpenVibrate = !Data.Setting.isOpenVibrate;
        ChangeBackGround(vibrateImage, !Data.Setting.isOpenVibrate);
    }

    public void OnSoundButtonClick()
    {
        Data.Setting.isMuteSound = !Data.Setting.isMuteSound;
        ChangeBackGround(soundImage, Data.Setting.isMuteSound);
    }

    public void OnMusicButtonClick()
    {
        Data.Setting.isMuteMusic = !Data.Setting.isMuteMusic;
        ChangeBackGround(musicImage, Data.Setting.isMuteMusic);
    }

    public void OnCloseButtonClick()
    {
        BaseWindowMananger.Instance.CloseMessageBox(this);
    }

    /// <summary>
    /// true gives grey and false gives green; every caller passes true when its option is turned
    /// off.
    /// </summary>
    private void ChangeBackGround(Image image, bool isOpen)
    {
        image.color = isOpen ? gray : green;
    }

    private void InitLanguage()
    {

        if (languageDropdown == null)
        {
            return;
        }
        string curLanguage = LocalizationManager.CurrentLanguage;
        // Sources are loaded only if none are present yet, and this happens before the language
        // list is read.
        if (LocalizationManager.Sources.Count == 0)
        {
            LocalizationManager.UpdateSources();
        }
        languages = LocalizationManager.GetAllLanguages();
        languageDropdown.ClearOptions();
        languageDropdown.AddOptions(languages);
        // IndexOf returns -1 when the current language is not in the list.
        languageDropdown.value = languages.IndexOf(curLanguage);

        ResetDropDownLanguage();
    }

    void ResetDropDownLanguage()
    {
        // The label's term is set to the language name itself, so the label shows that name's
        // translation.
        currentLanguage.GetComponent<Localize>().SetTerm(LocalizationManager.CurrentLanguage);
        for (int i = 0; i < languages.Count; i++)
        {
            string language = languages[i];
            string translation = LocalizationManager.GetTranslation(language);
            // Options are read by the same index as LanguageIcons.
            languageDropdown.options[i].image = GameAtalasResource.Instance.GetSprite("CommonUI", LanguageIcons[i]);
        }
    }

}
