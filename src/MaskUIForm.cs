/// <summary>
/// An empty form logic that inherits all behaviour from UGuiFormLogic.
/// </summary>
public class MaskUIForm : Game.GameFramework.Extensions.UI.UGuiFormLogic
{
}
