/*
 * Shows the ranch: the tamed monsters of the chosen category as characters in a container, plus
 * category toggles, a trainer button and an edit button for favorites. Bindings are made whenever
 * a page model arrives. Any category request (a toggle, the D-pad or a changed favorites list)
 * completes one task, which the navigator awaits before rebuilding the page with the new category.
 * Back or the B button completes a second task that closes the ranch. Touching a character opens
 * the gallery detail dialog at that monster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using GamePadController = BrateVo.DotRike.GamePadController;

namespace BrateVo.DotRike.Pages.Ranch
{
    [DataContextType(typeof(RanchPageModel))]
    public class RanchPage : PageViewBase<MainScene>, IDataContextType, IDialogUser, IDramaConsumer, IAudioConsumer, INonrecyclablePage
    {
        [SerializeField]
        GameObject _enemyContainer = null;

        [SerializeField]
        CommonToggle[] _enemyTypeToggles = null;

        [SerializeField]
        Animator _trainerAnimator = null;

        [SerializeField]
        CommonButton _trainerButton = null;

        [SerializeField]
        CommonButton _editButton = null;

        [SerializeField]
        CommonButton _returnButton = null;

        RanchPageCharacter _current = null;

        /// <summary>
        /// Completed by the first category request; later requests are ignored because TrySetResult
        /// succeeds only once.
        /// </summary>
        TaskCompletionSource<RanchEnemyType> _tcs = new TaskCompletionSource<RanchEnemyType>();
        
        /// <summary>
        /// Completed by the back action, which the navigator maps to closing the ranch.
        /// </summary>
        TaskCompletionSource<Null> _returnTcs = new TaskCompletionSource<Null>();

        Type IDataContextType.DataContextType => typeof(RanchPageModel);

        protected override Type ViewModelType => typeof(RanchPageModel);

        /// <summary>
        /// ViewModel
        /// </summary>
        public RanchPageModel ViewModel => (RanchPageModel)DataContext;

        void SetBindingThis(RanchPageModel value)
        {
            // These subscriptions go to DataContextDisposables, so they belong to the current page
            // model rather than to the page.
            DataContextDisposables.Add(_trainerButton.Click.Subscribe(() =>
            {
                _trainerAnimator.SetTrigger("awake");

                var dramaId = value.NextRancherDramaId();

                // A null id means there is no rancher talk to play; the animation trigger fires
                // either way.
                if (dramaId != null)
                {
                    this.PlayDrama (DramaCategory.RancherTalk, dramaId.Value).FireAndForget();
                }
            }));

            InitializePage(value);

            //バナー表示
            this.GetDataBagValue<AdManager>().ShowAdBanner();
        }

        /// <summary>
        /// Binds each page model set later and also the current one at once, so binding happens
        /// whichever comes first.
        /// </summary>
        void OnStart()
        {
            //View Model の更新
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
            
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            
            // Toggle order must match the integer values of RanchEnemyType, because InitializePage
            // and the handlers index this array by them; indexes 0 to 5 are used.
            _enemyTypeToggles[0].Label = TermDefinition.EnemyType.Beast;
            _enemyTypeToggles[1].Label = TermDefinition.EnemyType.DemiHuman;
            _enemyTypeToggles[2].Label = TermDefinition.EnemyType.Inorganic;
            _enemyTypeToggles[3].Label = TermDefinition.EnemyType.Slime;
            _enemyTypeToggles[4].Label = TermDefinition.Common.Other;
            _enemyTypeToggles[5].Label = TermDefinition.FavoriteMonstersDialog.Title;
            
            _editButton.Label = TermDefinition.FavoriteMonstersDialog.Edit;
            _returnButton.Label = TermDefinition.Common.Back;

            // The B binding below uses page-lifetime Disposables, so the back action survives page
            // model changes.
            var controller = this.GetDataBagValue<GamePadController>();

            //下部アクションバー
            controller.ClickButtonDown(GamePadController.ButtonType.B, _returnButton, Disposables, () =>
            {
                _returnTcs.TrySetResult(null);
            }, true);
        }

        protected override IEnumerator LoadedIterator
        {
            get
            {
                var helpManager = this.GetDataBagValue<HelpManager>();
                yield return helpManager.PlayHelpAsync(2100);
            }
        }

        void InitializePage(RanchPageModel value)
        {
            // Drops the previous character set from the disposables before a new one is built for
            // the new page model.
            if (_current != null)
            {
                DataContextDisposables.Remove(_current);
            }

            // The current category is marked before the IsOnChanged subscriptions below, so this
            // selection is not reported as a category request.
            var enemyTypeToggle = _enemyTypeToggles[(int)value.RanchEnemyType];
            enemyTypeToggle.IsOn = true;
            var animator = enemyTypeToggle.GetComponentInChildren<Animator>();
            if (animator != null){
                animator.SetBool("isOn", true);
            }

            var enemies = value.GetTameEnemies();

            // Touching a character passes its enemy id to ShowEnemyGalleryDialogAsync together
            // with the same enemy list shown here.
            _current = new RanchPageCharacter(
                enemies,
                this,
                _enemyContainer,
                this.GetDataBagValue<ScreenSetting>(),
                this.GetDataBagValue<Transform>("SpriteStudioCameraView"),
                (id) => ShowEnemyGalleryDialogAsync(value, enemies, id),
                NavigationToken
            );

            DataContextDisposables.Add(_current);

            // Each toggle reports its own category, and ChangeEnemyType ignores off events.
            DataContextDisposables.Add(_enemyTypeToggles[(int)RanchEnemyType.Beast].IsOnChanged.Subscribe(isOn => ChangeEnemyType(RanchEnemyType.Beast, isOn)));
            DataContextDisposables.Add(_enemyTypeToggles[(int)RanchEnemyType.DemiHuman].IsOnChanged.Subscribe(isOn => ChangeEnemyType(RanchEnemyType.DemiHuman, isOn)));
            DataContextDisposables.Add(_enemyTypeToggles[(int)RanchEnemyType.Inorganic].IsOnChanged.Subscribe(isOn => ChangeEnemyType(RanchEnemyType.Inorganic, isOn)));
            DataContextDisposables.Add(_enemyTypeToggles[(int)RanchEnemyType.Slime].IsOnChanged.Subscribe(isOn => ChangeEnemyType(RanchEnemyType.Slime, isOn)));
            DataContextDisposables.Add(_enemyTypeToggles[(int)RanchEnemyType.Other].IsOnChanged.Subscribe(isOn => ChangeEnemyType(RanchEnemyType.Other, isOn)));
            DataContextDisposables.Add(_enemyTypeToggles[(int)RanchEnemyType.Favorite].IsOnChanged.Subscribe(isOn => ChangeEnemyType(RanchEnemyType.Favorite, isOn)));

            var controller = this.GetDataBagValue<GamePadController>();

            controller.ClickButtonDown(GamePadController.ButtonType.Y, _editButton, DataContextDisposables, () =>
            {
                var creator = this.GetDataBagValue<DialogModelFactory>();
                var model = creator.CreateFavoriteMonsters();

                this.GetDialogGroup().ShowAsync<bool>(model, NavigationToken)
                .OnSuccess(isChanged =>
                {
                    // Unity's null check skips the reload if the page was destroyed while the
                    // dialog was open. A true result means favorites changed, so the Favorite list
                    // is requested again.
                    if (this != null && isChanged)
                    {
                        ChangeEnemyType(RanchEnemyType.Favorite, true);
                    }
                })
                .FireAndForget();

            }, true);

            //十字キー操作
            DataContextDisposables.Add(controller.ButtonDown(GamePadController.ButtonType.Right, () => _enemyTypeToggles[0].UIToggle, () =>
            {
                // Right steps to the next category and left (below) to the previous one, wrapping
                // at the ends through AddRanchEnemyType.
                ChangeEnemyType(AddRanchEnemyType(value, 1), true);
            }));

            DataContextDisposables.Add(controller.ButtonDown(GamePadController.ButtonType.Left, () => _enemyTypeToggles[0].UIToggle, () =>
            {
                ChangeEnemyType(AddRanchEnemyType(value, -1), true);
            }));
        }

        /// <summary>
        /// Steps the current category by value and wraps past either end: Favorite plus 1 gives
        /// Beast, and Beast minus 1 gives Favorite. This requires Beast and Favorite to be the
        /// lowest and highest values.
        /// </summary>
        RanchEnemyType AddRanchEnemyType(RanchPageModel model, int value)
        {
            var newIndex = (RanchEnemyType)((int)model.RanchEnemyType + value);

            if(newIndex > RanchEnemyType.Favorite)
            {
                return RanchEnemyType.Beast;
            }

            if(newIndex < RanchEnemyType.Beast)
            {
                return RanchEnemyType.Favorite;
            }

            return newIndex;
        }

        void ChangeEnemyType(RanchEnemyType type, bool isOn)
        {
            if (!isOn)
            {
                return;
            }

            _tcs.TrySetResult(type);
        }

        /// <summary>
        /// Builds the detail dialog's contents from the same enemies shown on the page and opens it
        /// at the touched one.
        /// </summary>
        Task ShowEnemyGalleryDialogAsync(RanchPageModel value, IEnumerable<GalleryMasterEnemy> tameEnemies, int id)
        {
            //さっさと倒した場合（スタック状態を回避）
            if (this == null)
            {
                return Task.CompletedTask;
            }

            var contents = value.CreateContentModels(tameEnemies).ToArray();

            var current = 0;
            // If the id is not in the list, the dialog opens at index 0; Index is the position
            // after sorting by Order.
            var item = contents.FirstOrDefault(x => x.EnemyAchievement.EnemyMasterId == id);
            if(item != null)
            {
                current = item.Index;
            }

            var model = this.GetDataBagValue<DialogModelFactory>().CreateEnemyGalleryDetail(current, contents); //GenerateModel

            return this.GetDialogGroup().ShowAsync(model, NavigationToken);
        }

        /// <summary>
        /// Await point for the navigator; every call returns the same task.
        /// </summary>
        internal Task<RanchEnemyType> AwaitPageChange(CancellationToken ct)
        {
            ct.Register(_tcs);
            return _tcs.Task;
        }

        internal Task AwaitReturn(CancellationToken ct)
        {
            ct.Register(_returnTcs);
            return _returnTcs.Task;
        }

        /// <summary>
        /// Hides the banner shown in SetBindingThis before the base teardown.
        /// </summary>
        protected override Task OnDestroyAsync()
        {
            this.GetDataBagValue<AdManager>().HideAdBanner();

            return base.OnDestroyAsync();
        }
    }
}
