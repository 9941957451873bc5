using UnityEngine;

/// <summary>
/// The battle controller as the ECS systems and the statistics see it; GameController implements
/// it on the battle prefab.
/// </summary>
public abstract class BaseController : MonoBehaviour
{
    public abstract bool isRunning();

    public abstract bool isTutorial();

    public abstract int GetGameInfo(GameInfoType type);

    public abstract void ChangeSlowEffect(bool on);

    public abstract void Shake(float magnitude, float time, bool unscaled);

    public abstract void ChangeBackgroundColor(Color top, Color bottom);
}
