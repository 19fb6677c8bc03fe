// Stand-in for UniRx (UniRx.UnityUIComponentExtensions): uGUI events as observables; hands on to System.Reactive.
using System;
using System.Reactive.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.Create<Unit>(observer =>
            {
                UnityAction handler = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(handler);
                return () => button.onClick.RemoveListener(handler);
            });
        }

        public static IObservable<string> OnEndEditAsObservable(this InputField inputField)
        {
            return FromEvent(inputField.onEndEdit);
        }

        /// <summary>The current value first, then every change (as UniRx does).</summary>
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider)
        {
            return Observable.Create<float>(observer =>
            {
                observer.OnNext(slider.value);
                return FromEvent(slider.onValueChanged).Subscribe(observer);
            });
        }

        private static IObservable<T> FromEvent<T>(UnityEvent<T> unityEvent)
        {
            return Observable.Create<T>(observer =>
            {
                UnityAction<T> handler = observer.OnNext;
                unityEvent.AddListener(handler);
                return () => unityEvent.RemoveListener(handler);
            });
        }
    }
}
