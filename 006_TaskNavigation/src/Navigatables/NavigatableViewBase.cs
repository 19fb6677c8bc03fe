/*
 * Base class for navigable views, both pages and dialogs, that hides the foreground on wake and
 * runs an overridable coroutine initializer when the DataContext arrives. It then reveals the view
 * through an Animator trigger and/or a CanvasGroup alpha tween and signals ForegroundFadedIn. A
 * static per-type instance count goes up in AwakeInternal and down in OnDestroyInternal, with a
 * warning when more than two instances of one type are alive. NavigationToken, assigned from
 * within the assembly, is the token used for initialization and for the animation waits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.UI.Controls;
using TaskNavigation.Navigation;
using GeneratedCommon.Tasks;
using System.Collections;
using WelneLio.Timeline;
using WelneLio;
using System.Reactive.Subjects;
using TaskNavigation.Behaviours;
using System.Reactive.Linq;
using UniRx.Triggers;

namespace TaskNavigation.Navigatables
{
    /// <summary>
    /// シーン切り替えに対応したUserControl（PageもDialogも含む）の基底クラスです
    /// </summary>
    public class NavigatableViewBase : AsyncFrameworkElement
    {
        /// <summary>
        /// Keyed by the runtime type's full name and shared by all instances. Entries are
        /// decremented but never removed, so a type's count can stay at zero.
        /// </summary>
        private static Dictionary<string, int> _refCount = new Dictionary<string, int>();
        private Animator _animator;
        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Foregroundがフェードインした時に、nullが渡される
        /// </summary>
        private Subject<Null> _foregroundFadedIn = new Subject<Null>();

        /// <summary>
        /// The null check means a missing Animator or CanvasGroup is looked up again on every
        /// access, since null is not cached.
        /// </summary>
        protected Animator Animator { get { return _animator ?? (_animator = gameObject?.GetComponent<Animator>()); } }
        protected CanvasGroup ForegroundCanvasGroup { get { return _canvasGroup ?? (_canvasGroup = gameObject?.GetComponent<CanvasGroup>()); } }

        /// <summary>
        /// フェードインするかどうかを示します
        /// </summary>
        public virtual bool HasFadeIn { get { return true; } }

        /// <summary>
        /// ナビゲーション終了通知
        /// </summary>
        public CancellationToken NavigationToken { get; internal set; }

        /// <summary>
        /// ナビゲーション終了通知がリクエストされたかを返す
        /// </summary>
        public bool IsNavigationCanceled { get { return NavigationToken.IsCancellationRequested; } }

        protected MainSceneBase MainSceneBase { get; private set; }

        /// <summary>
        /// MainSceneの読み込みが完了したかどうかを示します
        /// </summary>
        protected bool IsLoadCompleted { get; private set; }

        /// <summary>
        /// OnForegroundFadedIn内を使うと、TransitionInvokerが期待通りの動作をしない場合があるので注意
        /// ViewModelに通知を送ってからメソッドを実行する方法で対応が可能
        /// ["some"] = dataContext.PropertyChangedAsObservable()
        ///            .TakeUntilDisposed(this)
        ///            .Where(p => p.PropertyName == "IsValidation")
        ///            .Subscribe(p =>{
        /// 
        ///            });
        /// </summary>
        protected IObservable<Null> ForegroundFadedIn
        {
            get { return _foregroundFadedIn; }
        }

        protected override void AwakeInternal()
        {
            AddReferenceCount();
            // Starting at zero alpha only when a fade-in will follow keeps the foreground hidden
            // until OnDataContextChangedAsync fades it to 1.
            if (this.HasFadeIn && this.ForegroundCanvasGroup != null) ForegroundCanvasGroup.alpha = 0;

            // If no MainSceneBase exists yet, MainSceneBase stays null and IsLoadCompleted stays
            // false, because nothing else here sets them.
            var sceneBase = FindObjectOfType<MainSceneBase>();
            if (sceneBase != null)
            {
                this.MainSceneBase = sceneBase;
                this.IsLoadCompleted = true;
            }
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            SubstractReferenceCount();
        }

        private void AddReferenceCount()
        {
            // しかたがないので、ここではGC.Collect()を呼んで解放する
            GC.Collect();
            var name = this.GetType().ToString();
            if (_refCount.ContainsKey(name)) _refCount[name] += 1;
            else _refCount[name] = 1;

            // Example: a third live instance of one type raises the count to 3 and logs the
            // warning, while the first two log nothing.
            if (_refCount[name] > 2)
                Debug.LogWarning($"{name}が同時に{_refCount[name]}個作られています!");
        }

        private void SubstractReferenceCount()
        {
            var name = this.GetType().ToString();
            // Has no effect for a type that was never counted.
            if (_refCount.ContainsKey(name)) _refCount[name] -= 1;
        }

        protected async override Task OnDataContextChangedAsync(CancellationToken ct)
        {
            await base.OnDataContextChangedAsync(ct);
            // Initialization gets NavigationToken rather than the ct passed in, so it follows the
            // end of navigation.
            await this.InitializeAsync(this.NavigationToken);

            if (this.HasFadeIn)
            {
                // The fade is started without awaiting, so this method returns before it ends, and
                // the signal is chained after it through OnSuccess.
                FadeForegroundAsync(fadeIn: true)
                    .OnSuccess(() => _foregroundFadedIn.OnNext())
                    .FireAndForget();
            }
            else
            {
                // Without a fade-in, the "Active" trigger is still sent, also unawaited, and the
                // signal fires at once, possibly before that animation ends.
                if (Animator != null) this.FireAndForget(this.AnimationAsync("Active"));

                _foregroundFadedIn.OnNext();
            }
        }

        protected async Task FadeForegroundAsync(bool fadeIn)
        {
            // Both paths can run in turn: the Animator trigger is awaited first, then the
            // CanvasGroup tween.
            if (this.Animator != null)
            {
                var triggerName = fadeIn ? "ForegroundFadeIn" : "ForegroundFadeOut";
                await this.AnimationAsync(triggerName);
            }

            if (this.ForegroundCanvasGroup != null)
            {
                // Fade-in targets alpha 1 and fade-out targets 0, both with duration 0.2, and
                // fade-out adds a further 200 ms delay after the tween.
                var alpha = fadeIn ? 1f : 0;
                var duration = fadeIn ? 0.2f : 0.2f;

                await ForegroundCanvasGroup.FadeAsync(alpha, duration);
                if (fadeIn == false) await Task.Delay(200);
            }
        }

        private async Task AnimationAsync(string triggerName)
        {
            // Waits for a state exit whose state name equals the trigger name, so Animator states
            // must be named like their triggers and carry an ObservableStateMachineTrigger
            // behaviour.
            this.Animator.SetTrigger(triggerName);
            var sm = this.Animator.GetBehaviour<ObservableStateMachineTrigger>();
            await sm.OnStateExitAsObservable()
                .Where(x =>
                {
                    return x.StateInfo.IsName(triggerName);
                })
                .ToFirstTask(this.NavigationToken);
        }

        /// <summary>
        /// Runs InitializeIterator as a coroutine through TaskHelper, so subclasses can override
        /// either the Task form or the iterator.
        /// </summary>
        protected virtual Task InitializeAsync(CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(InitializeIterator(ct));
        }

        /// <summary>
        /// By default initialization does nothing and finishes at once.
        /// </summary>
        protected virtual IEnumerator InitializeIterator(CancellationToken ct)
        {
            yield break;
        }
    }
}
