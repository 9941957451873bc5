/// <summary>
/// The battle's clock (implemented by UnityTimeService).
/// </summary>
public interface ITimeService
{
    float DeltaTime();
    float RealtimeSinceStartup();
    float CurTime();
    float UnscaledDeltaTime();
    void SetTimeSpeed(float timeSpeed);
    float GetTimeSpeed();
}
