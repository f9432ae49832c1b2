// Stand-in for UniRx: the scroll trigger with the explicit IScrollHandler.OnScroll that the
// plug-in patches, the observable it raises, and Subscribe with an action.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx
{
    public class Subject<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var observer in observers.ToArray())
                observer.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Subscription(() => observers.Remove(observer));
        }

        private sealed class Subscription : IDisposable
        {
            private readonly Action dispose;
            public Subscription(Action dispose) => this.dispose = dispose;
            public void Dispose() => dispose();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            public Observer(Action<T> onNext) => this.onNext = onNext;
            public void OnNext(T value) => onNext(value);
            /// <summary>
            /// OnError ignores the error in this stub, whereas UniRx's Subscribe with only an
            /// onNext action rethrows any error it is sent.
            /// </summary>
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}

namespace UniRx.Triggers
{
    public class ObservableScrollTrigger : MonoBehaviour, IScrollHandler
    {
        private readonly Subject<PointerEventData> onScroll = new Subject<PointerEventData>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        void IScrollHandler.OnScroll(PointerEventData eventData) => onScroll.OnNext(eventData);

        public IObservable<PointerEventData> OnScrollAsObservable() => onScroll;
    }
}
