/// <summary>
/// State of a fission dart: Fission while it sends out its children, Fissioned while they are out,
/// Recovery while it calls them back.
/// </summary>
public enum FissionDartStatus
{
    Normal,
    Fission,
    Fissioned,
    Recovery
}
