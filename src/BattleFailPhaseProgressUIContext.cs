using GameSlash;
using SlashUIFramework;

/// <summary>
/// The phase's progress shown after leaving a failed stage from the older pause screen (user data: the level id).
/// </summary>
public class BattleFailPhaseProgressUIContext : UIContext
{
    public BattleFailPhaseProgressUIContext() : base(UINameConst.BattleFailPhaseProgressUI, UIFormat.Battle_Message)
    {
    }
}
