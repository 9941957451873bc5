/// <summary>
/// State of a fission dart.
/// </summary>
public enum FissionDartStatus
{
    Normal
}
