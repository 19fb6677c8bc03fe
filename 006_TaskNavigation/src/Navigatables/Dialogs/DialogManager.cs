/*
 * Tracks the dialogs shown across several DialogGroups so one of them can be treated as current,
 * and closes it when an external close signal arrives. Create registers each group with an order
 * and listens to its showing and closing events, which add and remove (order, dialog) entries; a
 * group is dropped when its page token is cancelled. The current dialog is the entry with the
 * highest order, ties going to the one added last, and CloseLoop closes it on each signal if it
 * allows external closing and is loaded.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using WelneLio.Resource;
using GeneratedCommon;
using GeneratedCommon.Tasks;

namespace TaskNavigation.Navigatables.Dialogs {

    public class DialogManager {

        private DialogBase CurrentDialog {
            get {
                // OrderBy is stable, so among equal orders the latest shown wins; with no entries
                // LastOrDefault returns a default OrderedDialog whose Dialog is null.
                return _dialogs.OrderBy(x => x.Order).LastOrDefault().Dialog;
            }
        }

        public bool CanCloseExternally {
            get {
                // With no dialog showing this reports true.
                return CurrentDialog?.CanCloseExternally ?? true;
            }
        }

        public bool IsShowing {
            get {
                return _dialogs.Count > 0;
            }
        }

        public bool IsActive(DialogBase dialogBase) => dialogBase == CurrentDialog;

        private List<OrderedDialogGroup> _groups = new List<OrderedDialogGroup>();
        private List<OrderedDialog> _dialogs = new List<OrderedDialog>();

        private IResourceProvider _resourceProvider;

        public DialogManager(IObservable<Null> externallyClosed, IResourceProvider provider = null) {
            if(externallyClosed != null) {
                CloseLoop(externallyClosed);
            }
            _resourceProvider = provider;
        }

        public DialogGroup Create(GameObject mainObject, GameObject pageObject, CancellationToken pageCt, int order) {
            var ret = new DialogGroup(mainObject, pageObject, _resourceProvider, pageCt);

            var orderdGroup = new OrderedDialogGroup(order, ret);
            var disposable = Add(orderdGroup);

            // CancellationToken.None can never be cancelled, so no removal is set up; a token
            // already cancelled removes the group at once instead of registering a callback.
            if(pageCt != CancellationToken.None) {
                if(pageCt.IsCancellationRequested) {
                    Remove(orderdGroup, disposable);
                }
                else {
                    IDisposable subscription = null;
                    // The ?. covers a cancellation landing between the check above and Register,
                    // which runs the callback before subscription is assigned.
                    subscription = pageCt.Register(() => {
                        subscription?.Dispose();
                        Remove(orderdGroup, disposable);
                    });
                }
            }

            return ret;
        }

        private IDisposable Add(OrderedDialogGroup orderdGroup) {
            _groups.Add(orderdGroup);

            var disposable = new CompositeDisposable();

            disposable.Add(orderdGroup.Group.DialogShowing.Subscribe(
                arg => OnDialogShowing(orderdGroup.Order, arg.Dialog)
            ));
            disposable.Add(orderdGroup.Group.DialogClosing.Subscribe(
                arg => OnDialogClosing(orderdGroup.Order, arg.Dialog)
            ));

            return disposable;
        }

        private void Remove(OrderedDialogGroup orderdGroup, IDisposable disposable) {
            // Event subscriptions go first so this group's later events no longer reach the
            // manager; each dialog it still shows is then dropped from _dialogs as if it had
            // closed, using a ToArray snapshot.
            disposable.Dispose();
            _groups.Remove(orderdGroup);

            var dialogs = orderdGroup.Group.ShownDialogs.ToArray();
            foreach(var d in dialogs) {
                OnDialogClosing(orderdGroup.Order, d);
            }
        }

        private void OnDialogShowing(int order, DialogBase dialog) {
            _dialogs.Add(new OrderedDialog(order, dialog));
        }

        private void OnDialogClosing(int order, DialogBase dialog) {
            // Finds the first entry matching both order and dialog: with [(0,A),(1,B)], closing
            // (1,B) counts one entry before the match and removes index 1, while an unknown (2,C)
            // counts 2, equal to Count, so nothing is removed.
            var index = _dialogs.TakeWhile(x => !x.Equals(order, dialog)).Count();
            if(_dialogs.Count() > index) {
                _dialogs.RemoveAt(index);
            }
        }

        /// <summary>
        /// Runs in the background from the constructor. Completion or an error of externallyClosed
        /// disposes the composite, which cancels cts and ends the loop.
        /// </summary>
        private async void CloseLoop(IObservable<Null> externallyClosed) {
            using(var cts = new CancellationTokenSource()) {
                var disposable = new CompositeDisposable();
                disposable.Add(
                    Disposable.Create(cts.Cancel)
                );
                disposable.Add(externallyClosed.Subscribe(
                    _ => {},
                    ex => disposable.Dispose(),
                    () => disposable.Dispose()
                ));

                while(!cts.IsCancellationRequested) {
                    await externallyClosed.ToFirstTask(cts.Token);
                    if(cts.IsCancellationRequested) {
                        break;
                    }

                    // Each signal closes at most the current dialog, and the next signal is
                    // awaited only after CloseAsync finishes.
                    var current = CurrentDialog;
                    if(current != null && current.CanCloseExternally && current.IsLoaded) {
                        await current.CloseAsync();
                        current = null;
                    }
                }
            }
        }

        private struct OrderedDialogGroup {
            public int Order { get; }
            public DialogGroup Group { get; }

            public OrderedDialogGroup(int order, DialogGroup group) {
                Order = order;
                Group = group;
            }
        }

        private struct OrderedDialog {
            public int Order { get; }
            public DialogBase Dialog { get; }

            public OrderedDialog(int order, DialogBase dialog) {
                Order = order;
                Dialog = dialog;
            }

            public bool Equals(int order, DialogBase dialog) => order == Order && dialog == Dialog;
        }
    }

}
