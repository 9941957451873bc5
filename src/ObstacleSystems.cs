/*
 * Groups obstacle logic; it holds only the hurt cycling system.
 */
using Entitas;

public class ObstacleSystems : Feature
{
    public ObstacleSystems(Contexts contexts)
    {
        Add(new ShapeHurtSystem(contexts.game));
    }
}
