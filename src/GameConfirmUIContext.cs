/*
 * Pairs the confirm UI name with the battle message format for opening.
 */
using GameSlash;
using SlashUIFramework;

public class GameConfirmUIContext : UIContext
{
    public GameConfirmUIContext() : base(UINameConst.ConfirmUI, UIFormat.Battle_Message)
    {
    }
}
