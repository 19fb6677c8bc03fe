/*
 * Creates a dialog from a prefab, shows it with a data context, and drives it from showing through
 * closing to destruction. CreateAsync loads and instantiates the prefab. ShowAsync then runs the
 * background fade and the data-context load, raises Loaded, and normally completes once Closed
 * fires. Closing goes through Close, which fades the background out first, or through
 * CloseImmediately, which skips the fade. Both raise Closing, and then OnClosed destroys the
 * object, sets IsClosed and raises Closed. The token given to ShowAsync is kept for the fades and
 * waits, and cancelling it closes the dialog immediately.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Resource;
using WelneLio.Support.Unity;
using WelneLio.Timeline;
using WelneLio.UI.Controls;
using SystemAsync;
using UniRx.Triggers;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
	/// <summary>
	/// 基底ダイアログ。
	/// </summary>
	public abstract class DialogBase : NavigatableViewBase
	{
		/// <summary>
		/// Raised just before the data context is set, so listeners can react at the start of
		/// loading rather than after it.
		/// </summary>
		private readonly Subject<Null> _dataContextChanging = new Subject<Null>();
		private readonly Subject<Null> _loaded = new Subject<Null>();
		private readonly Subject<Null> _closing = new Subject<Null>();
		/// <summary>
		/// Closing and Closed are raised from StartClosing and OnClosed respectively; Closed is
		/// what ShowAsync and CloseAsync wait for.
		/// </summary>
		private readonly Subject<Null> _closed = new Subject<Null>();
		private CanvasGroup _backgroundCanvasGroup;

		protected override void AwakeInternal()
		{
			base.AwakeInternal();
			// Requires a CanvasGroup on the same object. The dialog starts fully transparent yet
			// blocks raycasts, so input behind it is caught while it is still invisible;
			// interactable is only turned on once loading has finished.
			this._backgroundCanvasGroup = this.GetComponent<CanvasGroup>();
			this._backgroundCanvasGroup.blocksRaycasts = true;
			this._backgroundCanvasGroup.alpha = 0.0f;
		}

		/// <summary>
		/// ダイアログの属するグループ。
		/// </summary>
		public DialogGroup Group { get; internal set; }

		/// <summary>
		/// ダイアログの種類を識別する名前。
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// 外部から<code>CloseAsync()</code>を発行するコンポーネントのクローズが可能かどうかの判定フラグ。
		/// </summary>
		public bool CanCloseExternally { get; protected set; }

		internal IObservable<Null> DataContextChanging => this._dataContextChanging;
		internal IObservable<Null> Loaded => this._loaded;
		/// <summary>
		/// Set true only after the data context has loaded and no close began meanwhile.
		/// </summary>
		internal bool IsLoaded { get; set; }
		/// <summary>
		/// 「正常」な<code>Closing</code>イベントハンドラ。
		/// <code>Closing</code>イベントハンドラ中で<code>await</code>した結果強制的に待機を抜けた場合は呼ばれない。
		/// </summary>
		public IObservable<Null> Closing => this._closing;
		/// <summary>
		/// Together with IsClosed, this stops a second Close and lets ShowAsyncInternal stop early
		/// when a close began during loading.
		/// </summary>
		private bool IsClosing { get; set; }
		/// <summary>
		/// 「正常」な<code>Closed</code>イベントハンドラ。
		/// <code>Closing</code>イベントハンドラ中で<code>await</code>した結果強制的に待機を抜けた場合は呼ばれない。
		/// </summary>
		public IObservable<Null> Closed => this._closed;
		/// <summary>
		/// ダイアログが既に閉じられた状態かどうか。
		/// </summary>
		public bool IsClosed { get; private set; }

		#region Static
		/// <summary>
		/// ダイアログのタスクを作る。
		/// </summary>
		internal static async Task<TDialog> CreateAsync<TDialog>(GameObject parent, string prefabName,
			bool canCloseExternally, IResourceProvider provider, string dialogName = null, int patternId = 0)
			where TDialog : DialogBase
		{
			// Without a provider the prefab is read from the "Dialogs/" Resources folder; with
			// one, the bare prefab name is passed to the provider. A missing prefab yields null
			// rather than an exception.
			var prefab = provider == null
				? Resources.Load<GameObject>("Dialogs/" + prefabName)
				: await provider.LoadAsync<GameObject>(prefabName);
			if (prefab == null) return default(TDialog);

			var dialogObj = prefab.Create<TDialog>(parent);
			var rectTransform = (RectTransform)dialogObj.transform;
			// A zero sizeDelta makes the RectTransform match its parent's size when its anchors
			// stretch.
			rectTransform.sizeDelta = Vector2.zero;

			((DialogBase)dialogObj).Name = dialogName ?? prefabName;
			((DialogBase)dialogObj).CanCloseExternally = canCloseExternally;

			var animator = dialogObj.GetComponent<Animator>();
			if (animator != null)
			{
				// The integer is only set when the animator declares a parameter whose name
				// contains "PatternId", so controllers without one are left alone.
				var hasPatternId = animator.parameters.Where(x => x.name.Contains("PatternId")).Any();
				if (hasPatternId) animator.SetInteger("PatternId", patternId);
			}

			return dialogObj;
		}
		#endregion

		#region EventHandler
		/// <summary>
		/// 	コンテキストと共にダイアログを表示します。
		/// </summary>
		/// <param name="dataContext">初期ダイアログコンテキスト</param>
		/// <param name="ct">キャンセルトークン。</param>
		/// <returns>ダイアログライフサイクルを保持するタスク。</returns>
		internal async Task ShowAsync(object dataContext, CancellationToken ct)
		{
			this.NavigationToken = ct;
			// Cancelling the token closes the dialog without a fade; the registration is disposed
			// once showing has ended.
			using (ct.Register(this.CloseImmediately))
			{
				await ShowAsyncInternal(dataContext, ct);
			}
		}

		private async Task ShowAsyncInternal(object dataContext, CancellationToken ct)
		{
			// 実行完了後では遅すぎるのでDataContext変更中フローの始まりで出す。
			// 主にダイアロググループ上のモーダル処理向けのイベント
			Animator loading = null;
			Exception exception = null;
			try
			{
				// Create Loading animator
				loading = this.CreateLoadingObject();

				// With a fade-in, the background fade finishes before the data context is set;
				// otherwise both run at once.
				if (this.HasFadeIn)
				{
					// 背景フェードインアニメーション
					await this.FadeBackgroundAsync(true);

					// We can set DataContext right now!
					this._dataContextChanging.OnNext(null);
					await this.SetDataContextAsync(dataContext);

					DeleteLoadingObject(ct, loading);

					// A close may have started while awaiting, so the rest of the show sequence is
					// skipped.
					if (this.IsClosed || this.IsClosing) return;

					// ダイアログ表示完了（メインコンテンツの表示まで）
					await Task.WhenAny(this.Closed.ToFirstTask(ct), this.ForegroundFadedIn.ToFirstTask(ct));
				}
				else
				{
					this._dataContextChanging.OnNext(null);
					// WhenAny returns whichever task finished first, and awaiting that task again
					// rethrows any failure from the fade or data-context load; a close that wins
					// the race ends the wait early.
					await await Task.WhenAny(this.Closed.ToFirstTask(ct),
						Task.WhenAll(this.FadeBackgroundAsync(true), this.SetDataContextAsync(dataContext)));

					DeleteLoadingObject(ct, loading);
				}

				if (this.IsClosed || this.IsClosing) return;

				this._backgroundCanvasGroup.interactable = true;
				this.IsLoaded = true;
				// Listeners of Loaded already see IsLoaded as true.
				this._loaded.OnNext(null);

				loading = null;
			}
			catch (Exception ex)
			{
				// Any failure closes the dialog without a fade, and the exception is thrown again
				// after the catch block.
				if (!this.IsClosed) this.CloseImmediately();
				exception = ex;
			}
			if (exception != null) throw exception;

			// The task from ShowAsync stays pending until the dialog closes.
			await this.Closed.ToFirstTask(ct);
		}
		#endregion

		/// <summary>
		/// 生成済みのロードオブジェクトインスタンスを削除する。
		/// </summary>
		/// <param name="ct"></param>
		/// <param name="loading"></param>
		private static void DeleteLoadingObject(CancellationToken ct, Animator loading)
		{
			if (loading == null) return;

			// The indicator is destroyed only after its animator leaves the "Hide" state, so the
			// hide animation can play out; the wait is dropped if the token is cancelled.
			var triggerName = "Hide";
			loading.SetTrigger(triggerName);
			var t = loading.GetBehaviour<ObservableStateMachineTrigger>();
			t.OnStateExitAsObservable().Where(x => x.StateInfo.IsName(triggerName)).ToFirstTask(ct)
				.Fire(_ =>
				{
					if (loading != null) loading.gameObject.Destroy();
				});
		}

		/// <summary>
		/// ダイアログの起動引数から、ローディングアニメーション表示用UIインスタンスを生成する。
		/// </summary>
		/// <returns></returns>
		private Animator CreateLoadingObject()
		{
			var container = this.transform.Find("Container/Loading");
			// Without a "Container/Loading" child no indicator is made, and DeleteLoadingObject
			// then does nothing.
			if (container == null) return null;

			var prefab = Resources.Load<GameObject>("Controls/DialogLoading");
			var obj = prefab.Create<Animator>(container.gameObject);

			return obj;
		}

		#region Off-Screen
		/// <summary>
		/// ダイアログを閉じます。
		/// </summary>
		/// <returns>ダイアログが<code>Closed</code>状態に移行するまで待機するタスク。</returns>
		internal Task CloseAsync()
		{
			// Closing an already closed dialog completes at once.
			if (this.IsClosed) return Task.CompletedTask;

			this.Close();
			return this.Closed.ToFirstTask(this.NavigationToken);
		}

		protected void Close()
		{
			// Repeat calls while closing or closed are ignored; input is disabled before the
			// fade-out starts.
			if (this.IsClosed || this.IsClosing) return;
			this._backgroundCanvasGroup.interactable = false;

			this.StartClosing();
			// OnClosed runs after the fade-out; nothing awaits this chain.
			this.FadeBackgroundAsync(false).Then(_ => this.OnClosed()).FireAndForget();
		}

		/// <summary>
		/// Unlike Close there is no guard here, so Closing can be raised again. OnClosed is posted
		/// to the dialog's synchronization context when the caller is not on it, as a cancellation
		/// callback may not be.
		/// </summary>
		protected void CloseImmediately()
		{
			this.StartClosing();
			this.SynchronizationContext.PostIfNotCurrent(this.OnClosed);
		}

		private void StartClosing()
		{
			this.IsClosing = true;
			this._closing.OnNext(null);
		}

		private void OnClosed()
		{
			// Unity's overloaded equality makes this false once the object is destroyed, so it is
			// not destroyed twice; the flag and event are updated either way.
			if (this != null) this.gameObject.Destroy();
			this.IsClosed = true;
			this._closed.OnNext(null);
		}
		#endregion

		#region Fade Animation
		/// <summary>
		/// 背景フェードアニメーション再生。
		/// </summary>
		/// <param name="fadeIn">フェードインならtrue、フェードアウトならfalse。</param>
		/// <returns>大まかなフェードアニメーションの終了時間を示すタスク。</returns>
		private async Task FadeBackgroundAsync(bool fadeIn)
		{
			// 背景フェードイン
			var animator = this.Animator;
			if (animator != null)
			{
				var triggerName = fadeIn ? "BackgroundFadeIn" : "BackgroundFadeOut";

				// Observe state enter
				var t = animator.GetBehaviour<ObservableStateMachineTrigger>();
				// The state-enter observer is set up before the trigger is set, so the enter event
				// cannot be missed.
				var task = t.OnStateEnterAsObservable().Where(x => x.StateInfo.IsName(triggerName))
					.ToFirstTask(this.NavigationToken);

				// FadeIn
				animator.SetTrigger(triggerName);

				// Wait state enter.
				var state = await task;

				// Wait state duration.
				await TaskHelper.Delay(state.StateInfo.length, this);
			}

			// The canvas alpha fade runs after the animator state's length has elapsed, or
			// straight away when there is no Animator.
			await this.FadeBackgroundCanvasAsync(fadeIn);
		}

		/// <summary>
		/// 背景フェードアニメーション再生。
		/// </summary>
		/// <param name="fadeIn">フェードインならtrue、フェードアウトならfalse。</param>
		/// <returns>大まかなフェードアニメーションの終了時間を示すタスク。</returns>
		private Task FadeBackgroundCanvasAsync(bool fadeIn)
		{
			// A cancelled navigation leaves alpha unchanged.
			if (this.NavigationToken.IsCancellationRequested) return Task.CompletedTask;

			float from, to;
			float duration;
			if (fadeIn)
			{
				from = 0;
				to = 1;
				// Fade-in goes from 0 to 1 over 0.1 s, which becomes a 100 ms Duration; fade-out
				// goes from 1 to 0 over 0.08 s, or 80 ms.
				duration = 0.1f;
			}
			else
			{
				from = 1;
				to = 0;
				duration = 0.08f;
			}

			var anim = new FloatAnimation
			{
				Duration = new Duration((int)(duration * 1000)),
				From = from,
				To = to
			};

			return anim.StartAsync(() =>
			{
				// Once OnClosed has run, the per-frame callback stops writing alpha.
				if (this.IsClosed) return;

				this._backgroundCanvasGroup.alpha = anim.Value;
			}, this.NavigationToken);
		}
		#endregion
	}
}
