/*
 * Describes the main battle form: the battle UI name shown in the battle form format.
 */
using SlashUIFramework;

// ReSharper disable once CheckNamespace
namespace GameSlash
{
    public class GameBattleUIContext : UIContext
    {
        public GameBattleUIContext() : base(UINameConst.BattleUI, UIFormat.Battle_Form)
        {
        }
    }
}
