// Stand-in for DOTween's entry points (DOTween, DOVirtual, settings and control extensions) and its per-frame runner.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }

        // A virtual tween: the setter gets the value going from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new TweenerCore<float>(() => startValue, setter, endValue, duration, Lerp);
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                // Gone after Engine.Reset: the old scene's tweens go with it.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>
        /// This stub matches ids only and returns nothing; DOTween's Pause takes a target or an id,
        /// matching either, and returns how many tweens it paused.
        /// </summary>
        internal static void Pause(object id)
        {
            foreach (var t in tweens)
            {
                if (t.active && Equals(t.id, id))
                    t.isPlaying = false;
            }
        }

        // Steps every playing tween by the frame's time, from the frame after the one it was made in;
        // a tween whose target was destroyed is killed.
        internal static void Update()
        {
            int frame = Time.frameCount;
            try
            {
                foreach (var t in tweens.ToArray())
                {
                    if (t.target is Object o && o == null)
                        t.Kill(false);
                    if (t.active && t.isPlaying && t.createdFrame != frame)
                        t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            finally
            {
                tweens.RemoveAll(t => !t.active);
            }
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.To(x => onVirtualUpdate(x), from, to, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastStart, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // Loops < 0 repeats for ever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        // true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t.Kill(complete);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.isComplete)
                t.isPlaying = true;
            return t;
        }
    }
}
