namespace GameSlash
{
    /// <summary>
    /// What the resource bar's back button does: nothing, pop its window manager, or go to the login or main screen.
    /// </summary>
    public enum ResourceBarBackEnum
    {
        None,
        Pop,
        Login,
        Main
    }
}
