using GameSlash;
using SlashUIFramework;

/// <summary>
/// The box to claim a phase's reward once all its stars are won (user data: the phase's DRPhaseUnlock row).
/// </summary>
public class LevelRewardUIContext : UIContext
{
    public LevelRewardUIContext() : base(UINameConst.LevelRewardUI, UIFormat.UI_Message)
    {
    }
}
