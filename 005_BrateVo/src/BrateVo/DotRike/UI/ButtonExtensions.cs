/*
 * Turns pointer presses on a uGUI button into a stream of booleans by adding two EventTrigger
 * entries for each subscription and removing them again when that subscription is disposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    public static class ButtonExtensions
    {
        /// <summary>
        /// True when a pointer presses the button, false when it is released, through an
        /// EventTrigger on the button's object.
        /// </summary>
        public static IObservable<bool> OnPressAsObservable(this Button button)
        {
            return Observable.Create<bool>(observer =>
            {
                var trigger = button.GetComponent<EventTrigger>();
                // Reuses an existing EventTrigger so its other entries stay; otherwise adds one,
                // which remains after disposal.
                if (trigger == null) trigger = button.gameObject.AddComponent<EventTrigger>();
                var down = Entry(EventTriggerType.PointerDown, () => observer.OnNext(true));
                var up = Entry(EventTriggerType.PointerUp, () => observer.OnNext(false));
                trigger.triggers.Add(down);
                trigger.triggers.Add(up);
                // Disposal removes only this subscription's two entries, so several subscribers
                // can share one trigger.
                return Disposable.Create(() =>
                {
                    trigger.triggers.Remove(down);
                    trigger.triggers.Remove(up);
                });
            });
        }

        private static EventTrigger.Entry Entry(EventTriggerType type, Action action)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            // The event data is dropped.
            entry.callback.AddListener(_ => action());
            return entry;
        }
    }
}
