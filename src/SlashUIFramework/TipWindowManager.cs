using Game.GameFramework.Extensions.UI;

namespace SlashUIFramework
{
    /// <summary>
    /// Short tips over the other forms; each tip closes itself.
    /// </summary>
    public class TipWindowManager : WindowManager
    {
        public static readonly TipWindowManager Instance = new TipWindowManager();

        private TipWindowManager()
        {
        }

        public void ShowTip(UIContext context, object userData)
        {
            Show(context, new TipWindowData(this, userData));
        }

        public void CloseTip(UGuiFormLogic form)
        {
            CloseMessageBox(form);
        }
    }
}
