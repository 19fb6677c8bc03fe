/*
 * Lists the headgear a character can wear and lets the player equip a new piece or remove the
 * equipped one. The model asks the item model for that character's headgear and wraps each item in
 * a content model flagged with its equipped state. It publishes the array through ContentModels,
 * and the dialog pushes that array into its list view. A click or a gamepad pick starts a
 * coroutine that asks for confirmation before removal, or shows a detail dialog before equipping.
 * On a positive answer the model updates the item model, rebuilds the list, and the dialog closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Dialog;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(HeadgearSelectionDialogModel))]
    public class HeadgearSelectionDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private Text _contentListText;

        #region Buttons

        [SerializeField]
        private CommonButton _closeButton;

        #endregion

        Type IDataContextType.DataContextType
        {
            get { return typeof(HeadgearSelectionDialogModel); }
        }

        public HeadgearSelectionDialogModel ViewModel
        {
            get { return (HeadgearSelectionDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;

                SetBindingThis(ViewModel);
                // The list is refreshed together with the input bindings whenever a non-null model
                // arrives.
                SetContentModels(ViewModel?.ContentModels);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ContentModels):
                        // Invalidate assigns a new array through ContentModels, which arrives here
                        // and repopulates the list.
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                }
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            //------------
            //  SE
            //------------
            this.Play(SoundEffects.SystemOpenDialog);
            // The title and the close button's label and sound come from fixed terms and are set
            // after OnStart.
            _titleText.text = TermDefinition.Common.Headgear;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // The gamepad B button is routed to the close button. The binding is held in
            // Disposables, unlike the selection handlers, which belong to the data context.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
        }

        private void SetBindingThis(HeadgearSelectionDialogModel value)
        {
            // Clicks and gamepad picks both feed ItemSelectedIterator with the same model. Their
            // subscriptions go into DataContextDisposables rather than Disposables.
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<HeadgearSelectionContentModel>(x =>
            {
                TaskHelper.StartCoroutine(ItemSelectedIterator(value, x.Item)).FireAndForget();
            }));

            DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                // The scroll callback supplies a list index. The entry at that position in
                // ItemsSource is cast back to the content model to reach its item, so ItemsSource
                // must hold HeadgearSelectionContentModel entries.
                var selectionContent = (HeadgearSelectionContentModel)_contentListView.ItemsSource[index];
                TaskHelper.StartCoroutine(ItemSelectedIterator(value, selectionContent.Item)).FireAndForget();
            }));
        }

        private IEnumerator ItemSelectedIterator(HeadgearSelectionDialogModel model, ItemMaster item)
        {
            // The equipped state is checked live against the item model instead of the content
            // model's stored flag.
            if (model.IsEquipped(item))
            {
                // 装備解除のみ確認を挟む
                var t = this.GetDialogGroup().ShowAsync(String.Format(TermDefinition.HeadgearSelectionDialog.ConfirmRemoveFormat, item.GetDisplayName()), CommonDialogMode.YesNo);
                yield return t;
                // If the answer is no, the coroutine simply ends and the dialog stays open for
                // another choice.
                if (t.Result)
                {
                    model.RemoveHeadgear();
                    Close();
                    yield break;
                }
            }
            else
            {
                // For an item that is not equipped, a detail dialog is built for the selected
                // character, and its bool result decides whether to equip.
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateHeadgearDetail(item, model.SelectedCharacterMasterId);
                var t = this.GetDialogGroup().ShowAsync<bool>(dm);
                yield return t;
                if (t.Result)
                {
                    model.EquipHeadgear(item);
                    Close();
                    yield break;
                }
            }
        }

        private void SetContentModels(HeadgearSelectionContentModel[] value)
        {
            // EmptyIfNull lets a null array count as empty. A null or zero-length array shows the
            // no-items message; a non-empty one clears it.
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            _contentListView.DataContext = value;
        }
    }

    public class HeadgearSelectionDialogModel: BindableBase
    {
        /// <summary>
        /// The change event args are created once and reused on every ContentModels assignment.
        /// </summary>
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");
        /// <summary>
        /// NotifyRecord holds the backing storage that SetProperty updates by ref.
        /// </summary>
        private NotifyRecord _value;
        private BrateVo.DotRike.Game.Children.ItemModel _itemModel;

        public HeadgearSelectionDialogModel(BrateVo.DotRike.Game.Children.ItemModel itemModel, int selectedCharacterMasterId)
        {
            _itemModel = itemModel;
            SelectedCharacterMasterId = selectedCharacterMasterId;
            // The list is built immediately, so ContentModels is filled as soon as the model
            // exists.
            Invalidate();
        }

        public HeadgearSelectionContentModel[] ContentModels
        {
            get
            {
                return _value.ContentModels;
            }
            set
            {
                SetProperty(ref _value.ContentModels, value, ContentModelsProperty);
            }
        }

        public int SelectedCharacterMasterId
        {
            get;
            private set;
        }

        public void Invalidate()
        {
            var items = _itemModel.GetHeadgearItems(SelectedCharacterMasterId);
            // Each item is paired with its live equipped state. For example, three wearable items
            // with one equipped produce three content models, one of them flagged true.
            ContentModels = items.Select(x => new HeadgearSelectionContentModel(x, IsEquipped(x))).ToArray();
        }

        public bool IsEquipped(ItemMaster item)
        {
            // Both the character and the item id must match. For character 3 and item 10, an entry
            // (3, 10) gives true, while (4, 10) gives false.
            return _itemModel.EquippedHeadgears.Items.Any(x => x.CharacterMasterId == SelectedCharacterMasterId && x.ItemMasterId == item.Id);
        }

        public void RemoveHeadgear()
        {
            // A null item id is passed for this character, and the list is then rebuilt so every
            // entry shows as unequipped.
            _itemModel.EquipHeadgear(SelectedCharacterMasterId, null);
            Invalidate();
        }

        public void EquipHeadgear(ItemMaster item)
        {
            _itemModel.EquipHeadgear(SelectedCharacterMasterId, item.Id);
            // After the item model changes, Invalidate rebuilds every content model, so the
            // equipped flags are recomputed.
            Invalidate();
        }

        /// <summary>
        /// Because ContentModels is a field of this struct, which is itself a field of the model,
        /// it can be passed by ref to SetProperty.
        /// </summary>
        private struct NotifyRecord
        {
            public HeadgearSelectionContentModel[] ContentModels;
        }
    }
}
