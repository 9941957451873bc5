namespace SlashUIFramework
{
    /// <summary>
    /// The battle screen and the boxes over it.
    /// </summary>
    public class BattleWindowManager : WindowManager
    {
        public static readonly BattleWindowManager Instance = new BattleWindowManager();

        private BattleWindowManager()
        {
        }
    }
}
