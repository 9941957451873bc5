/*
 * Shows a localized confirmation message over the battle and reports the player's choice as a game
 * event. OnOpen expects a BoxWindowData whose UserData is a ConfirmParam. It keeps that param,
 * tints the background with the current battle phase color and localizes the tip text. Either
 * button waits two frames, releases the input mask, fires GameConfirmEventArgs with true or false
 * plus the param's tag, then closes the box through BattleWindowManager. Listeners tell
 * confirmations apart by that tag.
 */
using System;
using Game;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using static GameSlash.Logic;
using SlashUIFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ConfirmParam
{
    public string content;
    public string tag;
    public string title;

    public ConfirmParam(string _title, string _content, string _tag = "")
    {
        title = _title;
        content = _content;
        tag = _tag;
    }
}

public class GameConfirmUIForm : UGuiFormLogic
{
    [SerializeField]
    private Image ImageBackground;
    [SerializeField]
    private TextMeshProUGUI mTipText;

    private ConfirmParam param;

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        var basedata = userData as BoxWindowData;
        // A userData that is not a BoxWindowData, or a UserData that is not a ConfirmParam, leaves
        // null here and throws on the next member access.
        param = basedata.UserData as ConfirmParam;

        ImageBackground.color = Battle.CurrBattlePhaseBKColor();

        GameEntry.LocalizeComponent.SetLocalizeTerm(mTipText.gameObject, param.content);

        // The first child of the tip text gets the same term, so both labels show the same
        // localized content.
        GameEntry.LocalizeComponent.SetLocalizeTerm(mTipText.transform.GetChild(0).gameObject, param.content);

        DoRestartById("confirmIn");
    }

    public void OnCancelButtonClick()
    {
        Observable.IntervalFrame(2)
            .Take(1)
            .TakeUntilDisable(this)
            .Subscribe(_ =>
            {
                QuitMaskHandler();

                GameEntry.Event.Fire(GameConfirmEventArgs.EventId, new GameConfirmEventArgs(false, param.tag));
                CloseSelf();
            });
    }

    public void OnOkButtonClick()
    {
        Observable.IntervalFrame(2)
            .Take(1)
            .TakeUntilDisable(this)
            .Subscribe(_ =>
            {
                QuitMaskHandler();

                GameEntry.Event.Fire(GameConfirmEventArgs.EventId, new GameConfirmEventArgs(true, param.tag));
                CloseSelf();
            });
    }

    private void CloseSelf()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }
}
