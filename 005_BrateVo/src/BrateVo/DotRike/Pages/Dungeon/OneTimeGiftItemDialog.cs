/*
 * Shows a one-time gift dialog with a title, a drama actor portrait set to a facial expression, a
 * guide message and at most four gift items, plus a close button labelled for receiving. Binding
 * runs from OnStart: once right away if a view model already exists, and again whenever the data
 * context changes. A later "Items" property change only refreshes the list. Binding also makes the
 * gamepad B button close the dialog, registered under DataContextDisposables. The dialog plays the
 * level-up sound when it starts.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(OneTimeGiftItemDialogModel))]
    public class OneTimeGiftItemDialog : DialogBase, IDataContextType, IDialogUser
    {
        /// <summary>
        /// SetItems applies this cap, so with six gift items only the first four reach the list
        /// view.
        /// </summary>
        private const int GiftMaxDisplayCount = 4;

        #region Components
        [SerializeField]
        private Text _titleText = null;

        [SerializeField]
        private GameObject _dramaActorContainer = null;

        [SerializeField]
        private ListView _itemListView = null;

        [SerializeField]
        private Text _messageText = null;

        [SerializeField]
        private CommonButton _closeButton = null;
        #endregion

        Type IDataContextType.DataContextType
        {
            get { return typeof(OneTimeGiftItemDialogModel); }
        }

        public OneTimeGiftItemDialogModel ViewModel
        {
            get { return (OneTimeGiftItemDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    // A context cleared to null returns early and leaves the previous title,
                    // portrait and items in place.
                    if (ViewModel == null)
                    {
                        return;
                    }
                    SetBindingThis(ViewModel);
                    SetItems(ViewModel?.Items);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
#pragma warning disable 162, 429
                        // A GiftMaster notification is matched but ignored; only Items triggers a
                        // refresh.
                        case "GiftMaster":
                            break;
                        case "Items":
                            SetItems(ViewModel?.Items);
                            break;
#pragma warning restore 162, 429
                    }
                });

            // 機構が既にViewModel有りで生成している場合
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItems(ViewModel?.Items);
            }

        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(ResourceModel.SoundEffects.PlayerLevelUp);

            _closeButton.Label = TermDefinition.OneTimeGiftItemDialog.Receive;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemOk;
        }

        private void SetBindingThis(OneTimeGiftItemDialogModel value)
        {
            var gamePadController = this.GetDataBagValue<GamePadController>();
            // Pressing B acts like the close button. The registration goes to
            // DataContextDisposables, so it belongs to the current data context rather than to the
            // dialog's own Disposables.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () =>
            {
                Close();
            }, true);

            _titleText.text = value.Name;
            SetActor(value.GuideInfo);
            // GuideInfo must be non-null here and in SetActor, which reads its Actor.
            _messageText.text = value.GuideInfo.Message;
        }

        private void SetActor(GiftGuideInfo info)
        {
            var dramaManager = this.GetDataBagValue<DramaManager>();
            var fileName = dramaManager.GetActorPortraitPath(info.Actor);
            // The portrait is instantiated under the container; a null result skips positioning
            // and expression setup.
            var go = InGame.UnityUtils.CreateUIView(fileName, _dramaActorContainer);

            if (go != null)
            {
                RectTransform rectTransform = go.GetComponent<RectTransform>();
                // These resets put the portrait at the container's origin at unit scale, whatever
                // values the prefab carries.
                rectTransform.anchoredPosition = Vector2.zero;
                rectTransform.localScale = Vector3.one;
                // 演出終了表情
                string finishFacial = dramaManager.GetActorFacialPath(info.Actor);

                // Animatorステートを変更して表情差分をつける
                Animator animator = go.GetComponent<Animator>();
                if (animator != null)
                {
                    // The facial path string is used directly as the Animator trigger name.
                    // Portraits without an Animator keep their default face.
                    animator.SetTrigger(finishFacial);
                }
            }

        }

        private void SetItems(GiftItemContentModel[] value)
        {
            // Take copies at most GiftMaxDisplayCount items into a new array, which becomes the
            // list's data context. A null array throws here, because Take rejects a null source.
            var viewModelMax = value.Take(GiftMaxDisplayCount).ToArray();
            _itemListView.DataContext = viewModelMax;
        }
    }
}
