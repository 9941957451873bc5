// Stand-in for GameFramework.Localization: only the namespace, which the game imports but does not use.
namespace GameFramework.Localization
{
    internal enum Language
    {
    }
}
