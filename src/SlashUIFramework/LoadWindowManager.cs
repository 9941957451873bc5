namespace SlashUIFramework
{
    /// <summary>
    /// The loading screen; it closes when the next screen opens.
    /// </summary>
    public class LoadWindowManager : WindowManager
    {
        public static readonly LoadWindowManager Instance = new LoadWindowManager();

        private LoadWindowManager()
        {
        }

        public void ShowLoading(UIContext context, object userData)
        {
            Show(context, new LoadWindowData(this, userData));
        }

        public void CloseLoading()
        {
            Clear();
        }
    }
}
