/*
 * Finishes an item effect. OnEffectDone invokes the stored callback and destroys the object at
 * once, or, when SetTargetPosition gave a target, moves it there over 0.5 s while shrinking to
 * zero over 0.8 s and does both when the sequence ends.
 */
using DG.Tweening;
using GameSlash;
using UnityEngine;
using UnityEngine.UI;

public class LevelItemEffect : MonoBehaviour
{
    public int itemID;
    public delegate void Callback();
    private Callback callback;
    Vector3 target = Vector3.zero;

    void Start()
    {
    }

    public void OnEffectDone()
    {
        // Vector3.zero means no target, so a target at the world origin also skips the tween.
        if (target == Vector3.zero)
        {
            if (callback != null)
            {
                callback();
            }

            Destroy(gameObject);
            return;
        }

        Sequence sequence = DOTween.Sequence();
        // Unscaled time lets the tween play while Time.timeScale is 0.
        sequence.SetUpdate(true);
        DG.Tweening.Tweener moveTween = transform.DOMove(target, 0.5f);
        DG.Tweening.Tweener scaleTween = transform.DOScale(0, 0.8f);
        sequence.Join(moveTween);
        sequence.Join(scaleTween);
        sequence.SetAutoKill(true).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }

            Destroy(gameObject);
        });
    }

    public void SetItemInfo(int itemID, Callback callback)
    {
        this.itemID = itemID;
        this.callback = callback;
    }

    public void SetTargetPosition(Vector3 vec)
    {
        target = vec;
    }
}
