// Stand-in for DOTween Pro's DOTweenAnimation: a tween set up in a prefab, made on Start or when first asked for.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Only these kinds exist in this stub; DOTween Pro's component also has local rotation,
        /// punch, shake, text and camera animations, among others.
        /// </summary>
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Rotate,
            Scale,
            Color,
            Fade
        }

        public string id = "";
        public AnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoPlay = true;
        public bool autoKill = true;
        public UnityEvent onComplete = new UnityEvent();

        public Tween tween;

        private void Start()
        {
            if (tween == null)
                CreateTween();
        }

        // Move, LocalMove, Rotate and Scale tween the transform (endValueV3); Color and Fade the
        // object's CanvasGroup (Fade only), UI Graphic or SpriteRenderer (endValueColor, endValueFloat).
        private void CreateTween()
        {
            Transform tr = transform;
            Tweener t;
            switch (animationType)
            {
                case AnimationType.Move:
                    t = Vector(() => tr.position, v => tr.position = v);
                    break;
                case AnimationType.LocalMove:
                    t = Vector(() => tr.localPosition, v => tr.localPosition = v);
                    break;
                case AnimationType.Rotate:
                    t = Vector(() => tr.eulerAngles, v => tr.eulerAngles = v);
                    break;
                case AnimationType.Scale:
                    t = Vector(() => tr.localScale, v => tr.localScale = v);
                    break;
                case AnimationType.Color:
                case AnimationType.Fade:
                    t = ColorOrFade();
                    break;
                default:
                    t = null;
                    break;
            }
            tween = t;
            if (t == null)
                return;
            t.id = string.IsNullOrEmpty(id) ? null : id;
            t.delay = delay;
            t.ease = easeType;
            t.loops = loops;
            t.loopType = loopType;
            t.autoKill = autoKill;
            t.isIndependentUpdate = isIndependentUpdate;
            t.isPlaying = autoPlay;
            t.onComplete = onComplete.Invoke;
            if (isFrom)
                t.From();
        }

        private Tweener Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter)
        {
            Vector3 end = isRelative ? getter() + endValueV3 : endValueV3;
            return ShortcutExtensions.VectorTween(getter, setter, end, duration, transform);
        }

        private Tweener ColorOrFade()
        {
            var group = GetComponent<CanvasGroup>();
            if (animationType == AnimationType.Fade && group != null)
                return new TweenerCore<float>(() => group.alpha, a => group.alpha = a, endValueFloat, duration, DOTween.Lerp) { target = group };
            DOGetter<Color> getter;
            DOSetter<Color> setter;
            Object target;
            var graphic = GetComponent<Graphic>();
            var sprite = GetComponent<SpriteRenderer>();
            if (graphic != null)
            {
                getter = () => graphic.color;
                setter = c => graphic.color = c;
                target = graphic;
            }
            else if (sprite != null)
            {
                getter = () => sprite.color;
                setter = c => sprite.color = c;
                target = sprite;
            }
            else
            {
                return null;
            }
            if (animationType == AnimationType.Fade)
                return ShortcutExtensions.FadeTween(getter, setter, endValueFloat, duration, target);
            return ShortcutExtensions.ColorTween(getter, setter, endValueColor, duration, target);
        }

        // The tween, made again if it was killed (e.g. by autoKill once it completed).
        private Tween Live()
        {
            // Making a killed tween again is this stub's own; in DOTween Pro, DORestart and
            // DOPlayById do not remake a tween that was already killed, for example by autoKill on
            // completion.
            if (tween == null || !tween.active)
                CreateTween();
            return tween;
        }

        public void DOPlayById(string id)
        {
            if (this.id == id)
                Live()?.Play();
        }

        public void DOPauseAllById(string id)
        {
            DOTween.Pause(id);
        }

        public void DORestart()
        {
            Live()?.Restart();
        }

        public void DORestartById(string id)
        {
            if (this.id == id)
                DORestart();
        }

        public void DORewind()
        {
            if (tween != null && tween.active)
                tween.Rewind();
        }
    }
}
