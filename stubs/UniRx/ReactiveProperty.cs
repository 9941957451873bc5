// Stand-in for UniRx's ReactiveProperty family: a value whose subscribers get it now and on each change.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's ReactiveProperty, this stub is not IDisposable and has no
    /// SetValueAndForceNotify, so assigning an equal value can never be made to notify.
    /// </summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        private T value;
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                foreach (var observer in observers.ToArray())
                {
                    if (observers.Contains(observer))
                        observer.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            var sub = new Subscription(() => observers.Remove(observer));
            observer.OnNext(value);
            return sub;
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }
}
