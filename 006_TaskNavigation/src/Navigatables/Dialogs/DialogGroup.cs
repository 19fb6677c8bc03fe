/*
 * Creates dialogs for a data-context object, shows them, keeps a list of the ones on screen, and
 * republishes each dialog's lifecycle on observable streams. Every ShowAsync overload goes through
 * CreateAsync, which derives a prefab name from the context's type and falls back to the common
 * dialog, then through ShowAsyncInternal, which registers the dialog, relays its events and awaits
 * it to the end. Cancellation comes from an immediate token joined with the group's page token,
 * plus an optional easing token that asks the dialog to close itself. The shown-dialog list is
 * only touched under its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Common;
using GeneratedCommon.Tasks;
using WelneLio.Resource;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
	public class DialogGroup
	{
		/// <summary>
		/// Checked in this order, each against the name as already trimmed by earlier entries.
		/// </summary>
		private static readonly string[] ModelPostfixes = {"DialogModel", "ContentModel", "ViewModel"};

		private readonly GameObject _mainObject;
		private readonly GameObject _pageObject;
		private readonly IResourceProvider _resourceProvider;

		/// <summary>
		/// Joined into the cancellation of every dialog this group shows.
		/// </summary>
		private readonly CancellationToken _pageCt;

		/// <summary>
		/// Strips a matching postfix and appends "Dialog": "RewardContentModel" becomes "Reward"
		/// then "RewardDialog", while "Settings" matches nothing and becomes "SettingsDialog".
		/// Replace removes every occurrence of the postfix, not just the trailing one.
		/// </summary>
		protected virtual string FilterName(string typeName)
		{
			foreach (var postfix in ModelPostfixes)
			{
				if(typeName.EndsWith(postfix))
					typeName = typeName.Replace(postfix, "");
			}

			return typeName + "Dialog";
		}

		internal DialogGroup(
			GameObject mainObject,
			GameObject pageObject,
			IResourceProvider provider,
			CancellationToken pageCt)
		{
			_mainObject = mainObject;
			_pageObject = pageObject;
			_pageCt = pageCt;
			_resourceProvider = provider;
		}

		private readonly Subject<DialogEventArgs> _dialogShowing = new Subject<DialogEventArgs>();
		private readonly Subject<DialogEventArgs> _dialogDataContextChanging = new Subject<DialogEventArgs>();
		private readonly Subject<DialogEventArgs> _dialogLoaded = new Subject<DialogEventArgs>();
		private readonly Subject<DialogEventArgs> _dialogClosing = new Subject<DialogEventArgs>();
		private readonly Subject<DialogEventArgs> _dialogClosed = new Subject<DialogEventArgs>();
		/// <summary>
		/// Guarded by locking on itself; dialogs are added when shown and removed when their show
		/// ends.
		/// </summary>
		private readonly List<DialogBase> _shownDialogs = new List<DialogBase>();

		public IObservable<DialogEventArgs> DialogShowing { get { return _dialogShowing; } }
		public IObservable<DialogEventArgs> DialogDataContextChanging { get { return _dialogDataContextChanging; } }
		public IObservable<DialogEventArgs> DialogLoaded { get { return _dialogLoaded; } }
		public IObservable<DialogEventArgs> DialogClosing { get { return _dialogClosing; } }
		public IObservable<DialogEventArgs> DialogClosed { get { return _dialogClosed; } }

		internal IEnumerable<DialogBase> ShownDialogs { get { return _shownDialogs; } }

		/// <summary>
		/// Copies and empties the list inside the lock, then starts each close outside it without
		/// waiting. Later removals in ShowAsyncInternal then find nothing and are no-ops.
		/// </summary>
		public void CloseAll()
		{
			DialogBase[] dialogs;

			lock (_shownDialogs)
			{
				dialogs = _shownDialogs.ToArray();
				_shownDialogs.Clear();
			}

			foreach (var dialog in dialogs)
				dialog.CloseAsync().FireAndForget();
		}

		private Task<DialogBase> CreateAsync(object dataContext, DialogCreationOptions? options = null)
		{
			return CreateAsyncInternal(dataContext.GetType(), options);
		}

		private async Task<DialogBase> CreateAsyncInternal(Type t, DialogCreationOptions? options = null)
		{
			// An explicit Parent wins; otherwise IsMainModal picks the main object, and null
			// options fall to the page object.
			var parent = options?.Parent ?? GetParentObject(options?.IsMainModal);

			var dialogName = FilterName(t.Name);
			var canCloseExternally = options?.CanCloseExternally ?? true;
			var dialogCustomName = options?.DialogName;
			var patternId = options?.AnimationPatternId ?? 0;

			var go = await DialogBase.CreateAsync<DialogBase>(
				parent: parent,
				prefabName: dialogName,
				canCloseExternally: canCloseExternally,
				provider: _resourceProvider,
				dialogName: dialogCustomName,
				patternId: patternId
			);

			// No dialog came back for the derived prefab name, so the common dialog is used
			// instead with the same parent and close setting.
			if (go == null)
			{
				var commonDialog = await CommonDialog.CreateAsync(
					parent: parent,
					canCloseExternally: canCloseExternally,
					provider: _resourceProvider);

				go = commonDialog;
			}

			return go;
		}

		private GameObject GetParentObject(bool? mainModal)
		{
			// Only an explicit true selects the main object; false and null both give the page
			// object.
			return mainModal is true ? _mainObject : _pageObject;
		}

		private async Task ShowAsyncInternal(DialogBase d, object dataContext, CancellationToken immediateCt)
		{
			d.Group = this;
			// Showing is raised before the dialog enters the list, so subscribers see it before
			// CloseAll can.
			_dialogShowing.OnNext(new DialogEventArgs(d, dataContext));
			lock (_shownDialogs)
				_shownDialogs.Add(d);

			// Built from both the caller's immediate token and the page token, and handed to the
			// dialog's own show.
			var cts = new[] { immediateCt, _pageCt }.ToCancellationTokenSourceOneWay();

			try
			{
				// The relays live only while the dialog's show is awaited; the using blocks
				// unsubscribe them as soon as it completes or throws.
				using (var vmSubscribe = d.DataContextChanging.Subscribe(_ =>
					_dialogDataContextChanging.OnNext(new DialogEventArgs(d, dataContext))))
				using (var loadedSubscribe = d.Loaded.Subscribe(_ =>
					_dialogLoaded.OnNext(new DialogEventArgs(d, dataContext))))
				using (var closingSubscribe = d.Closing.Subscribe(_ =>
					_dialogClosing.OnNext(new DialogEventArgs(d, dataContext))))
				{
					await d.ShowAsync(dataContext, cts.Token);
				}
			}
			finally
			{
				// Runs whether the show finished or failed: cancels the joined source, drops the
				// dialog from the list, raises Closed, then detaches the group.
				cts.Cancel();
                lock (_shownDialogs)
                    _shownDialogs.Remove(d);
				_dialogClosed.OnNext(new DialogEventArgs(d, dataContext));
				d.Group = null;
			}
		}

		/// <summary>
		/// Same flow, then reads the typed result from the dialog via GetResult&lt;T&gt; once the
		/// show task succeeds.
		/// </summary>
		private Task<T> ShowAsyncInternal<T>(DialogBase d, object dataContext, CancellationToken immediateCt)
		{
			return ShowAsyncInternal(d, dataContext, immediateCt).OnSuccess(() => d.GetResult<T>());
		}

		internal Task ShowAsync(
			object dataContext,
			DialogCreationOptions? options = null)
		{
			// Built in one assembly with its callers, a message alone binds here instead of to the
			// extension that shows it in the common dialog: it goes there.
			if (dataContext is string message) return DialogGroupExtensions.ShowAsync(this, message, options);
			// Any other context shows with no caller token, so only the page token can cancel it.
			return ShowAsync(dataContext, CancellationToken.None, options);
		}
		internal Task ShowAsync(
			object dataContext,
			CancellationToken immediateCt,
			DialogCreationOptions? options = null)
		{
			return ShowAsync(dataContext, immediateCt, CancellationToken.None, options);
		}
		internal async Task ShowAsync(
			object dataContext,
			CancellationToken immediateCt,
			CancellationToken easingCt,
			DialogCreationOptions? options = null)
		{
			var d = await CreateAsync(dataContext, options);
			// The easing registration lasts just for this show; disposing it detaches the close
			// callback once the dialog is done.
			using (Register(easingCt, d))
			{
				await ShowAsyncInternal(d, dataContext, immediateCt);
			}
		}
		internal Task ShowAsync(
			object dataContext,
			CancellationTokenBundle<DialogCloseMode> ct,
			DialogCreationOptions? options = null)
		{
			// Splits the bundle into its Immediate and Easing tokens.
			return ShowAsync(dataContext, ct[DialogCloseMode.Immediate], ct[DialogCloseMode.Easing], options);
		}

		internal Task<bool> ShowAsync(
			string title,
			string description,
			CommonDialogMode mode = CommonDialogMode.Ok,
			DialogCreationOptions? options = null,
			IEnumerable<string> buttonLabels = null,
			TextAlignment alignment = TextAlignment.Left)
		{
			return ShowAsync(title, description, CancellationToken.None, mode, options, buttonLabels, alignment);
		}

		internal Task<bool> ShowAsync(
			string title,
			string description,
			CancellationToken immediateCt,
			CommonDialogMode mode = CommonDialogMode.Ok,
			DialogCreationOptions? options = null,
			IEnumerable<string> buttonLabels = null,
			TextAlignment alignment = TextAlignment.Left)
		{
			// The common dialog's model becomes the data context, and its bool result is returned.
			var model = CommonDialog.CreateCommonDialogModel(title, description, mode, buttonLabels, alignment);
			return ShowAsync<bool>(model, immediateCt, options);
		}

		private static IDisposable Register(CancellationToken easingCt, DialogBase d)
		{
			// CancellationToken.None, which a default token also equals, registers nothing;
			// otherwise cancelling the easing token starts the dialog's own close without waiting.
			return easingCt != CancellationToken.None ? easingCt.Register(() => d.CloseAsync().FireAndForget()) : Disposable.Empty;
		}

		internal Task<T> ShowAsync<T>(
			object dataContext,
			DialogCreationOptions? options = null)
		{
			return ShowAsync<T>(dataContext, CancellationToken.None, options);
		}

		internal Task<T> ShowAsync<T>(
			object dataContext,
			CancellationToken immediateCt,
			DialogCreationOptions? options = null)
		{
			return ShowAsync<T>(dataContext, immediateCt, CancellationToken.None, options);
		}

		internal async Task<T> ShowAsync<T>(
			object dataContext,
			CancellationToken immediateCt,
			CancellationToken easingCt,
			DialogCreationOptions? options = null)
		{
			var d = await CreateAsync(dataContext, options);
			using (Register(easingCt, d))
			{
				return await ShowAsyncInternal<T>(d, dataContext, immediateCt);
			}
		}

		internal Task<T> ShowAsync<T>(
			object dataContext,
			CancellationTokenBundle<DialogCloseMode> ct,
			DialogCreationOptions? options = null)
		{
			// Typed counterpart of the bundle overload, splitting it the same way.
			return ShowAsync<T>(dataContext, ct[DialogCloseMode.Immediate], ct[DialogCloseMode.Easing], options);
		}
	}

}
