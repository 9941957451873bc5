using Entitas;

/// <summary>
/// Groups the dart systems. Bamboo and the timed kinds run first, so a dart they make this frame
/// moves with the others; dragon children follow last, after their mothers have moved.
/// </summary>
public class DartSystems : Feature
{
    public DartSystems(Contexts contexts)
    {
        Add(new DartToBambooSystem(contexts.game));
        Add(new DartDoomSystem(contexts.game));
        Add(new DartFissionSystem(contexts.game));
        Add(new DartFissionRecoverySystem(contexts.game));
        Add(new DartMoveSystem(contexts.game));
        Add(new DartDragonSystem(contexts.game));
    }
}
