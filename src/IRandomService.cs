/// <summary>
/// Random numbers for the battle (implemented by RandomService).
/// </summary>
public interface IRandomService
{
    float GetFloat(float min, float max);
}
