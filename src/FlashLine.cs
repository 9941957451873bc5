/*
 * Shows a flash sprite between two points and then shrinks it away. Show sets the size from the
 * distance between the points, clamped by MinScale and MaxScale. It puts the sprite at their
 * midpoint at z -3, turned along them. PlayAnimation then tweens the scale to zero over 0.3 s and
 * deactivates the object instead of destroying it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using iSlash;

public class FlashLine : MonoBehaviour
{
    public Vector2 MinScale = new Vector2(0.5f, 0.5f);
    /// <summary>
    /// A component of 0 or less means that axis has no upper cap.
    /// </summary>
    public Vector2 MaxScale = new Vector2(0, 0);
    public Vector2 ScaleFacor = new Vector2(0.85f, 0.85f);
    protected float _angle;
    protected Vector2 _scale = Vector2.one;

    public void Show(Vector2 point1, Vector2 point2)
    {
        //距离
        float distance = Vector2.Distance(point1, point2);
        _angle = SlashMath.Angle2D(1, 0, point1.x - point2.x, point1.y - point2.y);
        // Example: a distance of 2 with factor 0.85 gives 1.7, while a distance of 0.4 gives 0.34,
        // which is raised to the 0.5 minimum.
        _scale.x = Mathf.Max(MinScale.x, distance*ScaleFacor.x);
        _scale.y = Mathf.Max(MinScale.y, distance * ScaleFacor.y);

        if (MaxScale.x > 0) {
            _scale.x = Mathf.Min(_scale.x, MaxScale.x);
        }
        if (MaxScale.y > 0) {
            _scale.y = Mathf.Min(_scale.y, MaxScale.y);
        }

        gameObject.transform.position = GetPosition(point1, point2);
        gameObject.transform.eulerAngles = new Vector3(0, 0, _angle);
        gameObject.transform.localScale = new Vector3(_scale.x, _scale.y, 1);
        PlayAnimation();
    }

    protected Vector3 GetPosition(Vector2 point1, Vector2 point2)
    {
        return new Vector3((point1.x + point2.x) * 0.5f, (point1.y + point2.y) * 0.5f, -3);
    }

    void PlayAnimation()
    {
        var sequence = DOTween.Sequence();
        // Z is tweened to 1, so the depth scale stays as Show set it while x and y reach zero.
        sequence.Append(gameObject.transform.DOScale(new Vector3(0, 0, 1), 0.3f));
        sequence.onComplete = OnAnimationDidFinish;
        sequence.Play();
    }

    void OnAnimationDidFinish()
    {
        gameObject.SetActive(false);
    }
}
