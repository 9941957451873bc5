/*
 * Binds the GameLoadUI name to the Loading_Form format through the base UIContext constructor.
 */
using SlashUIFramework;

namespace GameSlash
{
	public class GameLoadingUIContext : UIContext
	{
		public GameLoadingUIContext() : base(UINameConst.GameLoadUI, UIFormat.Loading_Form)
		{
		}
	}
}
