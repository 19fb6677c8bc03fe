/*
 * Wraps Unity's lifecycle messages in async hooks for a FrameworkElement subclass. Awake, Start,
 * OnEnable, OnDisable and OnDestroy are sealed, and each starts a private task through
 * FireAndForget, which reports faults to the application. StartPrivate waits for StartAsync and
 * for any AwakeAsync still pending, then calls OnInitialized and completes InitializedTask. A
 * DataContext assigned before that point is held and applied once the task finishes. OnDestroy
 * cancels the shared CancelOnDestroy token and any pending awake or initialized task sources
 * before it runs OnDestroyAsync.
 */
using GeneratedCommon.Tasks;
using WelneLio.ComponentModel;
using System;
using System.Collections;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using UnityEngine;
using Application = GeneratedCommon.ApplicationModel.Application;
using Object = UnityEngine.Object;

namespace WelneLio.UI.Controls
{
    public abstract class AsyncFrameworkElement : FrameworkElement
    {
        /// <summary>
        /// Replaced on each SetDataContextAsync call, and the previous source is cancelled first,
        /// so an older OnDataContextChangedAsync run sees its token cancelled.
        /// </summary>
        private CancellationTokenSource _cancelOnDataContextChanged;
        private bool _initializeTaskCompleted = false;
        private AsyncHandlerList<object> _dataContextChangedAsync = new AsyncHandlerList<object>();
        private CancellationTokenSource _destoryCts = new CancellationTokenSource();
        /// <summary>
        /// Non-null only while AwakeAsync is still pending; StartPrivate reads it so that it can
        /// wait for awakening to finish.
        /// </summary>
        private TaskCompletionSource<object> _awaken;
        /// <summary>
        /// Created lazily by InitializedTask for callers that ask before initialization ends.
        /// StartPrivate completes it and OnDestroyPrivate cancels it.
        /// </summary>
        private TaskCompletionSource<object> _initialized;

        /// <summary>
        /// データコンテキスト変更(非同期版)時に通知されます。
        /// </summary>
        /// <remarks>
        /// データコンテキスト変更(非同期版)イベントに登録した処理には、以下の非同期処理が終了する前に完了しない処理が含まれます。
        /// <list type="bullet">
        /// <item>InitializedTask(初期化処理)</item>
        /// <item>IAsyncInitializableに設定されたデータコンテキストが持つIAsyncInitializable.InitializeAsyncタスク。</item>
        /// </list>
        /// </remarks>
        public IAsyncEvent<object> DataContextChangedAsync => _dataContextChangedAsync;

        /// <summary>
        /// データコンテキスト変更(非同期版)が呼び出されたときに開始処理を行います。
        /// </summary>
        protected virtual Task OnDataContextChangedAsync(CancellationToken ct) => Task.CompletedTask;

        /// <summary>
        /// 初期化処理の完了を待機できるタスクを取得します。
        /// </summary>
        /// <remarks>
        /// 初期化処理が完了済みの場合は、完了済みのタスクを返します。
        /// それ以外の場合は、OnInitializedメソッドが完了した時点で完了になります。
        /// </remarks>
        public Task InitializedTask
        {
            get
            {
                if (_initializeTaskCompleted)
                {
                    return Task.CompletedTask;
                }
                else
                {
                    if (_initialized != null) return _initialized.Task;
                    // Every caller before completion shares this one source, so the same
                    // TrySetResult or TrySetCanceled releases all of them.
                    return (_initialized = new TaskCompletionSource<object>()).Task;
                }
            }
        }

        /// <summary>
        /// Holds the latest value assigned to DataContext, so a deferred assignment applies the
        /// last value rather than the one current when it was scheduled.
        /// </summary>
        private object _dataContextCandidate;

        /// <summary>
        /// 初期化完了メソッドです。
        /// </summary>
        /// <remarks>
        /// FrameworkElementオブジェクトの生成から初期化完了までの間にデータコンテキストが設定された場合、
        /// 本メソッドの返却直後に設定された値がデータコンテキストに設定されます。
        /// </remarks>
        protected virtual void OnInitialized(CancellationToken ct)
        {
        }

        /// <summary>
        /// メインスレッドからDataContextプロパティにアクセスするときのデータコンテキストを取得または設定します。
        /// 本プロパティは、DataContextに対して値を設定したとしても即時反映されることが保証されません。
        /// 呼び出しスレッドが、各FrameworkElementオブジェクトが作成されたスレッドでない場合は、内部的に値を保持し、InitializedTaskの完了後に自身が作成されたスレッドのDataContextに対して値を設定します。
        /// </summary>
        /// <remarks>
        /// 即時反映しない場合の設定値は、メインスレッドおよびそれ以外のスレッドから取得でき、最後に設定した値が返却されます。
        /// </remarks>
        public override object DataContext
        {
            get { return base.DataContext; }
            set
            {
                // Assigning null when nothing was ever assigned does nothing.
                if (value == null && _dataContextCandidate == null) return;
                _dataContextCandidate = value;
                if (InitializedTask.IsCompleted)
                {
                    base.DataContext = _dataContextCandidate;
                }
                else
                {
                    // The callback reads _dataContextCandidate when it runs. If A and then B are
                    // set before initialization, both callbacks apply B, and the inequality check
                    // skips the second, redundant assignment.
                    InitializedTask.Fire(_ =>
                    {
                        if (base.DataContext != _dataContextCandidate)
                            base.DataContext = _dataContextCandidate;
                    });
                }
            }
        }

        /// <summary>
        /// 内部的に設定したDataContextが反映される同期ポイントで完了になるタスクを返却します。
        /// </summary>
        /// <param name="dataContext">設定するデータコンテキストです。</param>
        public async Task SetDataContextAsync(object dataContext)
        {
            // The element and an IAsyncInitializable context initialize concurrently. Because
            // InitializedTask is then complete, the DataContext setter below applies the value at
            // once.
            await Task.WhenAll(InitializedTask, InitializeDataContextAsync(dataContext));
            DataContext = dataContext;
            await _dataContextChangedAsync.InvokeAsync(this, dataContext);
            // Handlers on DataContextChangedAsync finish before the override runs, and the prior
            // override run is cancelled only at this point.
            _cancelOnDataContextChanged?.Cancel();
            _cancelOnDataContextChanged = new CancellationTokenSource();
            await OnDataContextChangedAsync(_cancelOnDataContextChanged.Token);
        }

        private async Task InitializeDataContextAsync(object dataContext)
        {
            if (dataContext is IAsyncInitializable ia)
            {
                await ia.InitializeAsync(CancelOnDestroy);
            }
        }

        /// <summary>
        /// Unityから独立した通知を待機せずに実行したい場合に利用する (例外通知に対応)
        /// </summary>
        protected async void FireAndForget(Task task)
        {
            Exception ex = null;
            if (task != null)
            {
                // ContinueWith captures the AggregateException of a faulted task. A cancelled task
                // has no Exception, so OperationCanceledException thrown inside the async
                // lifecycle methods is not reported.
                await task.ContinueWith(t => ex = t.Exception);
            }
            if (ex != null) Application.Current.ReportUnhandledException(ex);
        }

        /// <summary>
        /// Unityから独立した通知を待機せずに実行したい場合に利用する (例外通知に対応)
        /// </summary>
        protected void FireAndForget(IEnumerator coroutine)
        {
            if (coroutine == null) return;
            FireAndForget(TaskHelper.StartCoroutine(coroutine));
        }

        /// <summary>
        /// When AwakeAsync returns null or an already completed task, no source is created, and
        /// StartPrivate waits only on StartAsync.
        /// </summary>
        private async Task AwakePrivate()
        {
            var awake = AwakeAsync(CancelOnDestroy);
            if (awake != null && !awake.IsCompleted)
            {
                _awaken = new TaskCompletionSource<object>();
                await awake;
                // After a destroy during AwakeAsync, this line throws instead of completing
                // _awaken, which OnDestroyPrivate has already cancelled.
                CancelOnDestroy.ThrowIfCancellationRequested();
                _awaken?.TrySetResult(null);
                _awaken = null;
            }
            else
            {
                CancelOnDestroy.ThrowIfCancellationRequested();
            }
        }

        protected sealed override void Awake()
        {
            base.Awake();
            FireAndForget(AwakePrivate());
        }

        protected virtual Task AwakeAsync(CancellationToken ct) => null;

        protected CancellationToken CancelOnDestroy => _destoryCts.Token;

        private async Task OnDestroyPrivate()
        {
            // Cancellation is signalled before OnDestroyAsync runs, so pending Awake and Start
            // continuations stop instead of initializing an object being destroyed.
            _initialized?.TrySetCanceled();
            _awaken?.TrySetCanceled();
            _destoryCts.Cancel();
            var destroy = OnDestroyAsync();
            if (destroy != null) await destroy;
            // base.OnDestroy runs only after OnDestroyAsync has finished.
            base.OnDestroy();
        }

        protected sealed override void OnDestroy()
        {
            FireAndForget(OnDestroyPrivate());
        }

        protected virtual Task OnDestroyAsync() => null;

        private async Task StartPrivate()
        {
            // Captured before StartAsync runs. Unity calls Awake before Start, so an AwakeAsync
            // still in progress has already set this field.
            var awaken = _awaken;
            var start = StartAsync(CancelOnDestroy);
            if (start != null) await start;
            if (awaken != null) await awaken.Task;
            CancelOnDestroy.ThrowIfCancellationRequested();
            // Reached only after both StartAsync and AwakeAsync finish. A destroy in the meantime
            // skips it and leaves InitializedTask cancelled.
            OnInitialized(CancelOnDestroy);
            _initialized?.TrySetResult(null);
            _initializeTaskCompleted = true;
            _initialized = null;
        }

        protected sealed override void Start()
        {
            base.Start();
            FireAndForget(StartPrivate());
        }

        protected virtual Task StartAsync(CancellationToken ct) => null;

        protected sealed override void OnEnable()
        {
            Invoke(OnEnableInternal);
            // OnEnableAsync may return null, because FireAndForget skips a null task.
            FireAndForget(OnEnableAsync(CancelOnDestroy));
        }

        protected virtual Task OnEnableAsync(CancellationToken ct) => null;

        protected sealed override void OnDisable()
        {
            Invoke(OnDisableInternal);
            FireAndForget(OnDisableAsync(CancelOnDestroy));
        }

        protected virtual Task OnDisableAsync(CancellationToken ct) => null;

        public static void Destroy(Object obj)
        {
            var tid = Thread.CurrentThread.ManagedThreadId;
            if (tid != 1) //UnityMain Thread
            {
                // On that path the object is not destroyed. The stack trace is captured here, and
                // an error line is posted to the synchronization context for tracing.
                var stacktrace = StackTraceUtility.ExtractStackTrace();
                var ctx = SynchronizationContext.Current ?? Application.Current.SynchronizationContext;
                ctx.PostIfNotCurrent(() =>
                {
                    var name = Thread.CurrentThread.ManagedThreadId == 1 ? obj.name : "(name unavailable)";
                    var typeName = obj.GetType().Name;
                    Trace.WriteLine($"error: Destroy is called from a non-main thread {tid}, {name}: {typeName}\r\n{stacktrace}\r\n");
                });
            }
            else
                UnityEngine.Object.Destroy(obj);
        }
    }
}
