/*
 * Shows the battle win popup, which plays its "start" animation with a success sound and closes
 * itself when ShowBattleOver is called. Its animations are rewound on close.
 */
using Game.GameFramework.Extensions.UI;
using GameSlash;
using UnityEngine;
using SlashUIFramework;

public class WinUIContext : UIContext
{
    public WinUIContext():base(UINameConst.WinUI,UIFormat.Battle_Message)
    {
    }
}

public class WinUIForm : UGuiFormLogic
{
    protected override internal void OnOpen(object userData)
    {
        base.OnOpen(userData);
        DoPlay("start");
        GameSoundManager.Instance.PlayUISound("Effect_UI_Success",false);
    }

    public void ShowBattleOver()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }

    protected override internal void OnClose(object userData)
    {
        base.OnClose(userData);
        RewindAnimation();
    }
}
