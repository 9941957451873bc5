namespace SlashUIFramework
{
    /// <summary>
    /// The loading screen's data; UserData is the LoadingParam.
    /// </summary>
    public class LoadWindowData : WindowData
    {
        public LoadWindowData(WindowManager windowManager, object userData) : base(windowManager, false, userData)
        {
        }
    }
}
