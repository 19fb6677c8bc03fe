/*
 * Turns a press and release into events: each press starts a 300 ms race between the release and a
 * timer, raising Hold if the timer wins or ShortClick if the release does, and then Click once the
 * release arrives. OnPress(true) cancels any earlier judgement and gives JudgeAsync a fresh
 * completion source and token, OnPress(false) completes that source, and Cancel cancels the token.
 */
using System;
using System.Threading.Tasks;
using System.Reactive.Subjects;
using GeneratedCommon.Tasks;
using UnityEngine;
using System.Threading;

namespace WelneLio.Input
{
    public struct HoldHelper
    {
        public enum EventType
        {
            Click, ShortClick, Hold
        }

        const int HoldThresholdmilliSec = 300;
        Subject<EventType> _onEvent;
        TaskCompletionSource<object> _press;
        CancellationTokenSource _cts;

        public IObservable<EventType> OnEvent => _onEvent ?? (_onEvent = new Subject<EventType>());

        public void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                // A new press cancels the previous judgement's token, so its pending delay is
                // dropped.
                _cts?.Cancel();
                _cts = new CancellationTokenSource();
                _press = new TaskCompletionSource<object>();
                JudgeAsync(_press, _onEvent, _cts).FireAndForget();
            }
            else
            {
                if (_press != null)
                {
                    _press.TrySetResult(null);
                    _press = null;
                }
            }
        }

        public void Cancel()
        {
            _cts?.Cancel();
            // With _press dropped, the next release completes nothing.
            _press = null;
        }

        private static async Task JudgeAsync(
            TaskCompletionSource<object> press,
            IObserver<EventType> onEvent,
            CancellationTokenSource cts
        )
        {
            using (cts.Token.Register(press))
            {
                var pressTask = press.Task;
                var timeoutTask = Task.Delay(HoldThresholdmilliSec, cts.Token);

                var first = await Task.WhenAny(pressTask, timeoutTask).ConfigureAwait(true);

                // A canceled winner, such as the delay after Cancel, ends the judgement without
                // raising any event.
                if (first.IsCanceled)
                    return;

                if (first == timeoutTask)
                {
                    onEvent.OnNext(EventType.Hold);
                }
                else
                {
                    onEvent.OnNext(EventType.ShortClick);
                }

                // Click follows both Hold and ShortClick; after a Hold this waits for the release.
                await pressTask.ConfigureAwait(true);
                onEvent.OnNext(EventType.Click);
            }
        }
    }
}
