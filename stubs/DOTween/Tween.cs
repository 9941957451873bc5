// Stand-in for DOTween's tween types (Tween, Tweener, Sequence, Ease, LoopType, callbacks): values stepped over game time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// This stub has only Restart and Yoyo; DOTween also has Incremental, which carries each loop
    /// on from where the last one ended.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Only the Sine, Quad, Cubic, Quart and Back families exist in this stub; DOTween also has
    /// Quint, Expo, Circ, Elastic, Bounce and Flash eases.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InBack, OutBack, InOutBack
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal int createdFrame;
        // Time since the (re)start, the delay included.
        internal float elapsed;

        protected Tween()
        {
            DOTween.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + Math.Max(loops, 1) * duration; }
        }

        // Sets the values for loop number `loop` at `local` seconds into it.
        internal abstract void Render(int loop, float local);

        // Puts the values back to where the tween starts.
        internal abstract void RewindValues();

        // Sets the values for `p` seconds after the delay.
        internal void Goto(float p)
        {
            if (loops >= 0 && p >= Math.Max(loops, 1) * duration)
            {
                Render(Math.Max(loops, 1) - 1, duration);
                return;
            }
            int loop = duration > 0 ? (int)(p / duration) : 0;
            Render(loop, p - loop * duration);
        }

        internal void Update(float dt)
        {
            elapsed += dt;
            // The tolerance absorbs float rounding of the fixed 1/60 s frame steps.
            float p = elapsed - delay + 1e-5f;
            if (p < 0)
                return;
            Goto(p);
            if (loops >= 0 && p >= Math.Max(loops, 1) * duration)
                Finish();
        }

        private void Finish()
        {
            isComplete = true;
            isPlaying = false;
            if (autoKill)
                active = false;
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (!active)
                return;
            if (complete && !isComplete)
            {
                Render(Math.Max(loops, 1) - 1, duration);
                Finish();
            }
            active = false;
            isPlaying = false;
        }

        internal void Restart()
        {
            if (!active)
                return;
            Rewind();
            isPlaying = true;
        }

        internal void Rewind()
        {
            elapsed = 0;
            isComplete = false;
            isPlaying = false;
            RewindValues();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset)
                ease = Ease.OutQuad;
            if (ease == Ease.Linear)
                return t;
            int family = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        // The ease-in curve of each family: Sine, Quad, Cubic, Quart, Back.
        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 4: return t * t * (2.70158f * t - 1.70158f);
                default: return MathF.Pow(t, family + 1);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        // Turns the tween around: it starts from the given end value, set now, and goes to the current value.
        internal abstract void From();
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
        private float lastStart;
        private int loop;
        private float position = -1;

        internal Sequence()
        {
        }

        internal void Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            children.Add(new KeyValuePair<float, Tween>(at, t));
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal float LastStart
        {
            get { return lastStart; }
        }

        /// <summary>
        /// loopType is not read here, so in this stub a Yoyo sequence plays forward on every loop,
        /// whereas in DOTween its odd loops play backwards.
        /// </summary>
        internal override void Render(int loop, float local)
        {
            if (loop != this.loop)
            {
                Step(duration);
                this.loop = loop;
                position = -1;
            }
            Step(local);
        }

        // Moves the children that run between the last position and `to` (both in the current loop).
        private void Step(float to)
        {
            float from = position;
            position = to;
            foreach (var child in children)
            {
                Tween t = child.Value;
                float start = child.Key;
                if (start <= to && start + t.FullDuration > from)
                {
                    float p = Math.Min(to - start, t.FullDuration) - t.delay;
                    if (p >= 0)
                        t.Goto(p);
                }
            }
        }

        internal override void RewindValues()
        {
            for (int i = children.Count - 1; i >= 0; i--)
                children[i].Value.RewindValues();
            loop = 0;
            position = -1;
        }
    }
}

namespace DG.Tweening.Core
{
    // A tween of one value of type T, read and written through a getter and a setter.
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T start;
        private T end;
        private bool started;

        public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            end = endValue;
            this.duration = duration;
        }

        internal override void From()
        {
            T current = getter();
            start = end;
            end = current;
            started = true;
            setter(start);
        }

        internal override void Render(int loop, float local)
        {
            if (target is UnityEngine.Object o && o == null)
                return;
            if (!started)
            {
                start = getter();
                started = true;
            }
            float t = duration > 0 ? local / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            setter(lerp(start, end, Evaluate(ease, t)));
        }

        internal override void RewindValues()
        {
            if (started)
                setter(start);
        }
    }
}
