/*
 * Extension helpers for showing dialogs through a DialogGroup and reading their typed results.
 * Most ShowAsync overloads guard a null group by returning a task faulted with
 * TaskCanceledException, so an awaiting caller gets a cancellation-style exception instead of a
 * NullReferenceException; otherwise they forward to the group's matching ShowAsync. The string
 * overloads fill in an empty title or CommonDialogMode.Ok. ShowDialogAsync attaches callbacks for
 * one view model by subscribing to the group's events for the length of a single show, and the
 * delayed ShowAsync<T> builds on it to hold back the result for a set time after closing begins.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs {

    public static class DialogGroupExtensions {

        /// <summary>
        /// A null dialog, or one that does not implement IDialogResult&lt;T&gt;, yields default(T),
        /// e.g. 0 for int or null for a reference type, so callers cannot tell that apart from a
        /// real default result.
        /// </summary>
        public static T GetResult<T>(this DialogBase d) {
            var resultDialog = d as IDialogResult<T>;
            
            if(resultDialog == null) {
                return default(T);
            }

            return resultDialog.Result;
        }

        /// <summary>
        /// Task.FromException produces a faulted task, not a canceled one, so IsCanceled is false
        /// and awaiting it rethrows the TaskCanceledException.
        /// </summary>
        public static Task ShowAsync(this DialogGroup group, object dataContext, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException(new TaskCanceledException());
            }

            return group.ShowAsync(dataContext, options);
        }
        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationToken immediateCt, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException(new TaskCanceledException());
            }

            return group.ShowAsync(dataContext, immediateCt, options);
        }

        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationToken immediateCt, CancellationToken easingCt, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException(new TaskCanceledException());
            }
            
            return group.ShowAsync(dataContext, immediateCt, easingCt, options);
        }

        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationTokenBundle<DialogCloseMode> ct, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException(new TaskCanceledException());
            }
            
            return group.ShowAsync(dataContext, ct, options);
        }
        
        public static Task<bool> ShowAsync(this DialogGroup group, string title, string description, CommonDialogMode mode, DialogCreationOptions? options = null, IEnumerable<string> buttonLabels = null, TextAlignment alignment = TextAlignment.Left) {
            if(group == null) {
                return Task.FromException<bool>(new TaskCanceledException());
            }
            
            return group.ShowAsync(title, description, mode, options, buttonLabels, alignment);
        }

        public static Task<bool> ShowAsync(this DialogGroup group, string description, CommonDialogMode mode, DialogCreationOptions? options = null, IEnumerable<string> buttonLabels = null, TextAlignment alignment = TextAlignment.Left) {
            if(group == null) {
                return Task.FromException<bool>(new TaskCanceledException());
            }
            
            // Same as the title overload with the title left empty.
            return group.ShowAsync(string.Empty, description, mode, options, buttonLabels, alignment);
        }

        public static Task<bool> ShowAsync(this DialogGroup group, string title, string description, DialogCreationOptions? options = null, IEnumerable<string> buttonLabels = null, TextAlignment alignment = TextAlignment.Left) {
            if(group == null) {
                return Task.FromException<bool>(new TaskCanceledException());
            }
            
            // Without a mode argument the dialog is shown as CommonDialogMode.Ok.
            return group.ShowAsync(title, description, CommonDialogMode.Ok, options, buttonLabels, alignment);
        }

        public static Task<bool> ShowAsync(this DialogGroup group, string description, DialogCreationOptions? options = null, IEnumerable<string> buttonLabels = null, TextAlignment alignment = TextAlignment.Left) {
            if(group == null) {
                return Task.FromException<bool>(new TaskCanceledException());
            }
            
            // Description only: empty title and Ok mode.
            return group.ShowAsync("", description, CommonDialogMode.Ok, options, buttonLabels, alignment);
        }

        public static Task<bool> ShowAsync(this DialogGroup group, string title, string description, CancellationToken immediateCt, CommonDialogMode mode = CommonDialogMode.Ok, DialogCreationOptions? options = null, IEnumerable<string> buttonLabels = null, TextAlignment alignment = TextAlignment.Left) {
            if(group == null) {
                return Task.FromException<bool>(new TaskCanceledException());
            }
            
            return group.ShowAsync(title, description, immediateCt, mode, options, buttonLabels, alignment);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException<T>(new TaskCanceledException());
            }
            
            return group.ShowAsync<T>(dataContext, options);
        }
        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationToken immediateCt, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException<T>(new TaskCanceledException());
            }
            
            return group.ShowAsync<T>(dataContext, immediateCt, options);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationToken immediateCt, CancellationToken easingCt, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException<T>(new TaskCanceledException());
            }
            
            return group.ShowAsync<T>(dataContext, immediateCt, easingCt, options);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationTokenBundle<DialogCloseMode> ct, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException<T>(new TaskCanceledException());
            }
            
            return group.ShowAsync<T>(dataContext, ct, options);
        }

        public static Task<T> ShowDialogAsync<T>(this DialogGroup dg, object vm, IDisposable onClosingDisposable, CancellationToken immediateCt, DialogCreationOptions? options = null) {
            // Adapts a disposable into the closing callback, so it is disposed when the dialog
            // showing vm raises its closing event; no data-context callback is passed.
            return ShowDialogAsync<T>(dg, vm, null, _ => onClosingDisposable.Dispose(), immediateCt, options);
        }

        /// <summary>
        /// Both subscriptions are made before the show starts so events raised while it runs are
        /// seen, and the using blocks remove them once the awaited show completes or throws. Events
        /// for other dialogs in the same group are ignored because each handler compares the
        /// event's DataContext with vm using object ==, i.e. by reference.
        /// </summary>
        public static async Task<T> ShowDialogAsync<T>(this DialogGroup dg, object vm, Action onDataContextChanging, Action<T> onClosing, CancellationToken immediateCt, DialogCreationOptions? options = null) {
            using(dg.DialogDataContextChanging.Subscribe(x => {
                            if (onDataContextChanging != null && x.DataContext == vm) {
                                onDataContextChanging();
                            }
                        })) {
                using(dg.DialogClosing.Subscribe(x => {
                                if (onClosing != null && x.DataContext == vm) {
                                    // The result is read through GetResult, so a dialog without
                                    // IDialogResult<T> reports default(T).
                                    onClosing(x.Dialog.GetResult<T>());
                                }
                            })) {
                                return await dg.ShowAsync<T>(vm, immediateCt, options);
                }
            }
        }

        public static Task ShowAsync(this DialogGroup group, object dataContext, CancellationToken immediateCt, int millisecondsDelay, DialogCreationOptions? options = null) {
            // Runs the generic delayed overload with Null as T and exposes it as a plain Task.
            return group.ShowAsync<Null>(dataContext, immediateCt, millisecondsDelay, options);
        }

        public static Task<T> ShowAsync<T>(this DialogGroup group, object dataContext, CancellationToken immediateCt, int millisecondsDelay, DialogCreationOptions? options = null) {
            if(group == null) {
                return Task.FromException<T>(new TaskCanceledException());
            }
            
            // The returned task is driven by this source rather than by the show task, so the
            // result can be held back by millisecondsDelay.
            var tcs = new TaskCompletionSource<T>();

            // Runs on the group's closing event for this data context. With millisecondsDelay 300
            // the result is set once a 300 ms delay observing immediateCt has finished; with 0 or
            // a negative value it is set at once.
            Action<T> onClosing = res => {
                if(millisecondsDelay > 0) {
                    Task.Delay(millisecondsDelay, immediateCt).Fire(_ => tcs.TrySetResult(res));
                }
                else {
                    tcs.TrySetResult(res);
                }
            };

            // The continuation mirrors the show task's outcome into the source. Every path uses a
            // Try method, so whichever of this continuation and the closing callback completes the
            // source first decides the outcome and later attempts are ignored; e.g. if the closing
            // callback has already set a result, a later fault from the show is dropped.
            group.ShowDialogAsync<T>(dataContext, null, onClosing, immediateCt, options)
            .ContinueWith(t2 => {
                // A faulted show is passed on with the exceptions its AggregateException holds.
                if(t2.IsFaulted) {
                    tcs.TrySetException(t2.Exception.InnerExceptions);
                }
                else if(t2.IsCanceled) {
                    tcs.TrySetCanceled();
                }
                else {
                    tcs.TrySetResult(t2.Result);
                }
            })
            .FireAndForget();

            return tcs.Task;
        }
    }

}
