namespace GameSlash
{
    /// <summary>
    /// What a store answer is for: a purchase or the subscription.
    /// </summary>
    public enum PayType
    {
        Pay,
        Sub
    }
}
