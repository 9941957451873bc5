/*
 * Fires its Handler event once, after Duration seconds of real time since Start, and then clears
 * the handler so it does not fire again. Real time is used, so time scaling does not stretch the
 * wait.
 */
using UnityEngine;

public class TimeRemover : MonoBehaviour {

  public float Duration;
  private float StartTime;
  public delegate void DestroyHandler();
  public event DestroyHandler Handler;

  void Start () {
    StartTime = Time.realtimeSinceStartup;
  }

  void Update () {
    if (Time.realtimeSinceStartup - StartTime > Duration) {
      if (Handler != null) {
        Handler.Invoke();
        Handler = null;
      }
    }
	}
}
