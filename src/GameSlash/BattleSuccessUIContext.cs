/*
 * Binds the battle success form name to the battle message window format.
 */
using GameSlash;
using SlashUIFramework;
using UnityEngine;

namespace GameSlash
{
    public class BattleSuccessUIContext : UIContext
    {
        public BattleSuccessUIContext() : base(UINameConst.BattleSuccessUI, UIFormat.Battle_Message)
        {
        }
    }
}
