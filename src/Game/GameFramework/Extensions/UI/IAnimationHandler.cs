namespace Game.GameFramework.Extensions.UI
{
    /// <summary>
    /// A form whose animations call back into it: the mask is entered and quit from animation events.
    /// </summary>
    public interface IAnimationHandler
    {
        void EnterMaskHandler();

        void QuitMaskHandler();
    }
}
