// Stand-in for Unity's small enums used by the game: Space, WrapMode, ForceMode, ParticleSystemSimulationSpace.
namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public enum WrapMode
    {
        Default,
        Once,
        Loop
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public enum ParticleSystemSimulationSpace
    {
        Local,
        World
    }
}
