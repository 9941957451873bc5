// Stand-in for UniRx's Observable operators, schedulers and Unit: frame- and game-clock driven sequences.
using System;
using System.Runtime.ExceptionServices;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    /// <summary>
    /// IScheduler has no members in this stub, unlike UniRx's, which declares Now and the Schedule
    /// methods, so a scheduler here is only a marker that Interval compares against
    /// MainThreadIgnoreTimeScale.
    /// </summary>
    public interface IScheduler
    {
    }

    public static class Scheduler
    {
        // MainThread counts scaled game time; MainThreadIgnoreTimeScale counts unscaled time.
        public static readonly IScheduler MainThread = new Clock();
        public static readonly IScheduler MainThreadIgnoreTimeScale = new Clock();

        private sealed class Clock : IScheduler
        {
        }
    }

    public static class Observable
    {
        public static IObservable<T> CreateSafe<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(observer =>
            {
                var sub = new Subscription();
                // An exception thrown by the observer ends the subscription before it travels on.
                sub.Set(subscribe(new AnonymousObserver<T>(x =>
                {
                    if (sub.IsDisposed)
                        return;
                    try { observer.OnNext(x); }
                    catch { sub.Dispose(); throw; }
                }, observer.OnError, observer.OnCompleted)));
                return sub;
            });
        }

        public static IObservable<long> EveryUpdate()
        {
            return Ticks(() => () => 1);
        }

        public static IObservable<long> IntervalFrame(int intervalFrameCount)
        {
            return Ticks(() =>
            {
                int frames = 0;
                return () =>
                {
                    if (++frames < intervalFrameCount)
                        return 0;
                    frames = 0;
                    return 1;
                };
            });
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Interval(period, Scheduler.MainThread);
        }

        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler)
        {
            bool unscaled = scheduler == Scheduler.MainThreadIgnoreTimeScale;
            double seconds = period.TotalSeconds;
            return Ticks(() =>
            {
                double elapsed = 0;
                return () =>
                {
                    if (seconds <= 0)
                        return 1;
                    elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    int n = 0;
                    // The tolerance absorbs float rounding of the fixed 1/60 s frame steps.
                    while (elapsed >= seconds - 1e-6)
                    {
                        elapsed -= seconds;
                        n++;
                    }
                    return n;
                };
            });
        }

        // Emits 0, 1, 2, ... as many times per frame as the clock made for this subscription says,
        // from the frame after the one it was subscribed in.
        private static IObservable<long> Ticks(Func<Func<int>> newClock)
        {
            return new AnonymousObservable<long>(observer =>
            {
                var sub = new Subscription();
                var clock = newClock();
                long count = 0;
                MainThreadDispatcher.Add(() =>
                {
                    for (int n = sub.IsDisposed ? 0 : clock(); n > 0 && !sub.IsDisposed; n--)
                        observer.OnNext(count++);
                    return !sub.IsDisposed;
                });
                return sub;
            });
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(observer =>
            {
                var sub = new Subscription();
                Action<Action> post = a => MainThreadDispatcher.Add(() =>
                {
                    if (!sub.IsDisposed)
                        a();
                    return false;
                });
                sub.Set(source.Subscribe(new AnonymousObserver<T>(
                    x => post(() => observer.OnNext(x)),
                    e => post(() => observer.OnError(e)),
                    () => post(observer.OnCompleted))));
                return sub;
            });
        }

        /// <summary>
        /// A count of zero or less never forwards a value and completes only when the source
        /// completes. A null source fails only when subscribed. UniRx instead throws
        /// ArgumentNullException for a null source and ArgumentOutOfRangeException for a negative
        /// count, and its Take(0) returns Empty without subscribing.
        /// </summary>
        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return new AnonymousObservable<T>(observer =>
            {
                var sub = new Subscription();
                int left = count;
                sub.Set(source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    if (left <= 0)
                        return;
                    if (--left > 0)
                    {
                        observer.OnNext(x);
                        return;
                    }
                    sub.Dispose();
                    observer.OnNext(x);
                    observer.OnCompleted();
                }, observer.OnError, observer.OnCompleted)));
                return sub;
            });
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            return source.TakeUntilDisable(target == null ? null : target.gameObject);
        }

        // Completes when the object is disabled (deactivated) or destroyed.
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, GameObject target)
        {
            return new AnonymousObservable<T>(observer =>
            {
                if (target == null)
                {
                    observer.OnCompleted();
                    return null;
                }
                var trigger = target.GetComponent<ObservableDisableTrigger>();
                if (trigger == null)
                    trigger = target.AddComponent<ObservableDisableTrigger>();
                var sub = new Subscription();
                Action stop = () =>
                {
                    if (sub.IsDisposed)
                        return;
                    sub.Dispose();
                    observer.OnCompleted();
                };
                trigger.Disabled += stop;
                sub.OnDispose = () => trigger.Disabled -= stop;
                sub.Set(source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    if (!sub.IsDisposed)
                        observer.OnNext(x);
                }, e =>
                {
                    sub.Dispose();
                    observer.OnError(e);
                }, stop)));
                return sub;
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, e => ExceptionDispatchInfo.Capture(e).Throw(), () => { }));
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer) ?? new Subscription();
        }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { onError(error); }
        public void OnCompleted() { onCompleted(); }
    }

    // A subscription's handle: disposes the upstream subscription once it is set (at once if
    // already disposed) and runs OnDispose.
    internal sealed class Subscription : IDisposable
    {
        private IDisposable inner;
        public Action OnDispose;
        public bool IsDisposed { get; private set; }

        public Subscription(Action onDispose = null)
        {
            OnDispose = onDispose;
        }

        public void Set(IDisposable upstream)
        {
            if (IsDisposed)
                upstream?.Dispose();
            else
                inner = upstream;
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            inner?.Dispose();
            inner = null;
            OnDispose?.Invoke();
        }
    }
}
