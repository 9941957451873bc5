/*
 * Shakes the object's world position around the point where it stood when the component was
 * enabled. StartShake accepts a new magnitude or duration only when it is stronger or longer than
 * the current one, then enables the component. Update recomputes the magnitude from the elapsed
 * fraction and offsets x and y at random. When the time runs out, it restores the position and
 * disables itself.
 */
using UnityEngine;


public class Shake : MonoBehaviour {

  private Vector3 pos;
  private Vector3 defaultPos;
  private bool isShaking = false;
  private float _magnitude;
  private float curMagnitude;
  private float _time;
  private float curTime;
  private bool _useUnscaledTime = false;
  private float _maxMagnitudeTime;


  // 为了解决因Time.timeScale < 1f的情况下不会震动的问题，加入了此变量（Time.timeScale影响帧率）
  private float frameTime = 0f;

  /// <summary>
  /// curTime is the time left, not the total. For example, with 0.4 s left of a shake at magnitude
  /// 0.5, a call with 0.3 and 0.6 s keeps magnitude 0.5 and sets both curTime and _time to 0.6,
  /// which restarts the envelope.
  /// </summary>
  public void StartShake(float magnitude, float time, float maxMagnitudeTime = 0, bool useUnscaledTime = false) {
    bool isMagnitudeStronger = curMagnitude < magnitude;
    bool isTimeLonger = curTime < time;
    if (isMagnitudeStronger) {
      curMagnitude = magnitude;
      _magnitude = magnitude;
    }
    if (isTimeLonger) {
      curTime = time;
      _time = time;
    }
    // While a shake is running, a later call can switch unscaled time on but not off.
    if (!isShaking || useUnscaledTime) {
      _useUnscaledTime = useUnscaledTime;
    }
    if (!isShaking || isTimeLonger) {
      _maxMagnitudeTime = maxMagnitudeTime;
    }
    isShaking = true;
    enabled = true;
  }

  /// <summary>
  /// Does nothing unless a shake is running; otherwise it restores the rest position and disables
  /// the component.
  /// </summary>
  public void Reset() {
    if (!isShaking) {
      return;
    }
    transform.position = defaultPos;
    curMagnitude = 0f;
    curTime = 0f;
    isShaking = false;
    enabled = false;
  }

  void Update() {
    float timeScale = _useUnscaledTime ? 1f : Time.timeScale;
    if (curTime < 0) {
      transform.position = defaultPos;
      curMagnitude = 0f;
      curTime = 0f;
      _time = 0f;
      _maxMagnitudeTime = 0f;

      isShaking = false;
      enabled = false;
    } else {
      bool isValidFrame = true;

      // With timeScale 0.5, a valid frame sets frameTime to 1, and the next two frames subtract
      // 0.5 each, so the shake moves only on one frame in three.
      if (timeScale != 1f) {
        // 默认情况下Time.timeScale = 1 数字越大频率越快
        // 屏蔽部分震动 实现震动过渡越平滑 避免抖动
        if (frameTime > 0f) {
          frameTime -= timeScale;
          isValidFrame = false;
        } else {
          frameTime = 1f;
        }
      }

      if (isValidFrame) {
        // k is the elapsed fraction from 0 to 1. With _maxMagnitudeTime 0.25, the magnitude ramps
        // up over the first quarter and then fades: k 0.1 gives 0.4 of full strength, and k 0.625
        // gives 0.5.
        float k = 1f - curTime / _time;
        if (_maxMagnitudeTime == 0f) {
          curMagnitude = Mathf.Lerp(_magnitude, 0f, k);
        } else {
          if (k < _maxMagnitudeTime) {
            curMagnitude = Mathf.Lerp(0f, _magnitude, k / _maxMagnitudeTime);
          } else {
            curMagnitude = Mathf.Lerp(_magnitude, 0, (k - _maxMagnitudeTime) / (1f - _maxMagnitudeTime));
          }
        }

        // The offset is added to defaultPos, so x and y shake around the resting position.
        pos = defaultPos + (Vector3)(Random.insideUnitCircle * curMagnitude);

        transform.position = pos;
      }
    }
    // The time left decreases on every frame, including frames skipped above. Unscaled delta times
    // the chosen scale keeps the countdown in step with the shake's time mode.
    curTime -= Time.unscaledDeltaTime * timeScale;
  }

  /// <summary>
  /// Because StartShake enables the component, the position at the start of a shake becomes the
  /// rest position.
  /// </summary>
  void OnEnable() {
    defaultPos = transform.position;
  }
}
