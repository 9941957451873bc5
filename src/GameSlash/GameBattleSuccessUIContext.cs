/*
 * Declares the context that opens the battle-success form, passing the form's UI name and the
 * battle-message window format to the base context.
 */
using Game;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using static GameSlash.Logic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace GameSlash
{
    public class GameBattleSuccessUIContext : SlashUIFramework.UIContext
    {
        public GameBattleSuccessUIContext() : base(UINameConst.BattleSuccUI, SlashUIFramework.UIContext.UIFormat.Battle_Message)
        {

        }
    }
}
