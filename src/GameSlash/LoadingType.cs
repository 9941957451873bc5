namespace GameSlash
{
    /// <summary>
    /// Where the loading screen leads: the battle, the main menu or the stage screen.
    /// </summary>
    public enum LoadingType
    {
        None,
        Battle,
        Main,
        Stage
    }
}
