namespace SlashUIFramework
{
    /// <summary>
    /// The main menu and the boxes over it.
    /// </summary>
    public class LoginWindowManager : WindowManager
    {
        public static readonly LoginWindowManager Instance = new LoginWindowManager();

        private LoginWindowManager()
        {
        }
    }
}
