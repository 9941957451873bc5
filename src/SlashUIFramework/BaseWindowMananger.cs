namespace SlashUIFramework
{
    /// <summary>
    /// The stage screen and the boxes over the menu screens.
    /// </summary>
    public class BaseWindowMananger : WindowManager
    {
        public static readonly BaseWindowMananger Instance = new BaseWindowMananger();

        private BaseWindowMananger()
        {
        }
    }
}
