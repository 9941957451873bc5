// Stand-in for Unity's coroutines and yield instructions (WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Yielded, it is run as a nested routine: it waits a frame at a time while keepWaiting.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float time;
        float until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            this.time = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f)
                {
                    until = Time.realtimeSinceStartup + time;
                }
                if (Time.realtimeSinceStartup < until)
                {
                    return true;
                }
                until = -1f;
                return false;
            }
        }
    }

    /// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool endOfFrame => wait is WaitForEndOfFrame;

        /// <summary>Whether the wait is over, in the frame's coroutine or end-of-frame pass.</summary>
        internal bool Ready(bool endPass)
        {
            if (done || endPass != endOfFrame)
            {
                return false;
            }
            // Any yielded value other than these three types resumes on the next frame. Unity also
            // waits a single frame for null and plain values, but it waits for an AsyncOperation
            // until the operation completes.
            return wait switch
            {
                WaitForEndOfFrame => Time.frameCount >= frame,
                Coroutine other => other.done,
                WaitForSeconds => Time.frameCount > frame && Time.time >= until,
                _ => Time.frameCount > frame,
            };
        }

        /// <summary>Runs until the next yield; a yielded IEnumerator runs nested, right away.</summary>
        internal void Step()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount + (wait is WaitForEndOfFrame && Engine.inEndOfFrame ? 1 : 0);
                until = Time.time + ((wait as WaitForSeconds)?.seconds ?? 0f);
                return;
            }
            done = true;
        }
    }
}
