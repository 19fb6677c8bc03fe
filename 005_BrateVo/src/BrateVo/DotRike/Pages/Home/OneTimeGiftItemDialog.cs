/*
 * Dialog announcing a one-time gift. It shows the gift's name as the title, an actor portrait and
 * a message from the gift's guide info, and up to four gift items in a list. Bindings run at start
 * and on each non-null data context change, and item changes arriving by property name refresh
 * only the list. The close button, also reachable with gamepad B, is labeled as a receive action.
 */
using System;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
    [DataContextType(typeof(OneTimeGiftItemDialogModel))]
    public class OneTimeGiftItemDialog : DialogBase, IDataContextType, IDialogUser
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private GameObject _dramaActorContainer;
        [SerializeField] private ListView _itemListView;
        [SerializeField] private Text _messageText;
        [SerializeField] private BrateVo.DotRike.UI.CommonButton _closeButton;

        Type IDataContextType.DataContextType { get { return typeof(OneTimeGiftItemDialogModel); } }

        public new OneTimeGiftItemDialogModel ViewModel { get { return (OneTimeGiftItemDialogModel)DataContext; } }

        /// <summary>
        /// Cap on listed items: six gift items show only the first four, while two items show both.
        /// </summary>
        const int GiftMaxDisplayCount = 4;

        void SetBindingThis(OneTimeGiftItemDialogModel value)
        {
            // Registered with DataContextDisposables inside the per-context binding, so it is set
            // up again each time a new context is bound.
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () =>
            {
                Close();
            });
            _titleText.text = value.Name;
            SetActor(value.GuideInfo);
            _messageText.text = value.GuideInfo.Message;
        }

        void SetItems(GiftItemContentModel[] value)
        {
            var data = value.Take(GiftMaxDisplayCount).ToArray();
            _itemListView.DataContext = data;
        }

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
                SetItems(ViewModel?.Items);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                var propertyName = value.EventArgs.PropertyName;
                if (propertyName == nameof(ViewModel.Items))
                {
                    SetItems(ViewModel?.Items);
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItems(ViewModel?.Items);
            }
        }

        protected sealed override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(ResourceModel.SoundEffects.PlayerLevelUp);
            _closeButton.Label = TermDefinition.OneTimeGiftItemDialog.Receive;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemOk;
        }

        /// <summary>
        /// Builds the portrait from the actor's path under the container, then resets its anchored
        /// position to zero and its scale to one so it sits at the container's anchor at natural
        /// size. It then fires the animator trigger named by the actor's facial path. Nothing more
        /// happens if the portrait could not be created or has no Animator.
        /// </summary>
        void SetActor(GiftGuideInfo info)
        {
            var dramaManager = this.GetDataBagValue<global::DramaManager>();
            var actorObject = InGame.UnityUtils.CreateUIView(dramaManager.GetActorPortraitPath(info.Actor), _dramaActorContainer);
            if (actorObject != null)
            {
                var actorRectTransform = actorObject.GetComponent<RectTransform>();
                actorRectTransform.anchoredPosition = Vector2.zero;
                actorRectTransform.localScale = Vector3.one;

                var trigger = dramaManager.GetActorFacialPath(info.Actor);
                var animator = actorObject.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger(trigger);
                }
            }
        }
    }
}
