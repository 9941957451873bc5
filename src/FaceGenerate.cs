/// <summary>
/// The face a shape shows, turned into a floating text by CollectDestroySystem.
/// </summary>
public enum FaceGenerate
{
    Sad,
    Happy
}
