/*
 * Pairs the stage-complete UI name with the battle message format.
 */
using SlashUIFramework;

namespace GameSlash
{
    public class GameStageCompleteUIContext : UIContext
    {
        public GameStageCompleteUIContext() : base(UINameConst.StageComplete, UIFormat.Battle_Message)
        {
        }
    }
}
