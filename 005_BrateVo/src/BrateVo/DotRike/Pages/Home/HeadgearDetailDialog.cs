/*
 * Shows a headgear item's details for one character and returns a bool: true when the player
 * chooses equip, false when they close. The model looks up the character master and builds a
 * thumbnail. For headgear-type items it also builds a render model that draws the character with
 * this item. Name, description and ability text are read from the item master on each access. The
 * dialog copies them into its labels and the character render view on binding or on property
 * change.
 */
using System;
using System.Text;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Dialog;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(HeadgearDetailDialogModel))]
    public class HeadgearDetailDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer, IDialogUser
    {
        [SerializeField]
        protected RenderCharacterView _characterRenderView;

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _abilityLabelText;

        [SerializeField]
        private Text _abilityValueText;

        [SerializeField]
        private Text _descriptionText;

        #region Buttons

        [SerializeField]
        private CommonButton _closeButton;

        [SerializeField]
        private CommonButton _equipButton;

        #endregion

        Type IDataContextType.DataContextType
        {
            get { return typeof(HeadgearDetailDialogModel); }
        }

        public HeadgearDetailDialogModel ViewModel
        {
            get { return (HeadgearDetailDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // With no model, the early return leaves the current labels and render view as
                // they are.
                if (ViewModel == null) return;

                SetBindingThis(ViewModel);
                SetName(ViewModel?.Name);
                SetDescription(ViewModel?.Description);
                SetEffectiveText(ViewModel?.EffectiveText);
                SetRenderCharacter(ViewModel?.RenderCharacter);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Name):
                        SetName(ViewModel?.Name);
                        break;
                    // A Thumbnail change leads to no view update here.
                    case nameof(ViewModel.Thumbnail):
                        break;
                    case nameof(ViewModel.Description):
                        SetDescription(ViewModel?.Description);
                        break;
                    case nameof(ViewModel.EffectiveText):
                        SetEffectiveText(ViewModel?.EffectiveText);
                        break;
                    case nameof(ViewModel.RenderCharacter):
                        SetRenderCharacter(ViewModel?.RenderCharacter);
                        break;
                }
            });
            // The current model is also applied directly, so a data context set before start is
            // shown.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetName(ViewModel?.Name);
                SetDescription(ViewModel?.Description);
                SetEffectiveText(ViewModel?.EffectiveText);
                SetRenderCharacter(ViewModel?.RenderCharacter);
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
            // Static labels and the close sound are set once after binding.
            _abilityLabelText.text = TermDefinition.Common.Ability;
            _equipButton.Label = TermDefinition.Common.Equipment;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // B closes with false and A closes with true; that bool is the result the caller
            // receives from this dialog.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(false));
            gamePad.ClickButtonDown(GamePadController.ButtonType.A, _equipButton, Disposables, () => Close(true));
        }

        private void SetBindingThis(HeadgearDetailDialogModel value)
        {
        }

        private void SetName(string value)
        {
            _titleText.text = value;
        }

        private void SetEffectiveText(string value)
        {
            // An empty or null ability text shows the None term. For example, an item whose
            // abilities all yield empty text displays None instead of a blank field.
            _abilityValueText.text = String.IsNullOrEmpty(value) ? TermDefinition.Common.None : value;
        }

        private void SetDescription(string value)
        {
            _descriptionText.text = value;
        }

        private void SetRenderCharacter(RenderCharacterViewModel value)
        {
            // Passing the render model as the view's data context lets the view draw it. When the
            // model is null, null is assigned.
            _characterRenderView.DataContext = value;
        }
    }

    public class HeadgearDetailDialogModel : BindableBase
    {
        private ItemMaster _itemMaster;
        private int _characterMasterId;

        public HeadgearDetailDialogModel(MasterRepository masters, ItemMaster itemMaster, int characterMasterId)
        {
            // The item and character id are kept for the text properties, which read the master on
            // each access.
            _itemMaster = itemMaster;
            _characterMasterId = characterMasterId;
            // The character master is used only for its ImageId in the render model below.
            var characterMaster = masters.GetCharacter(_characterMasterId);
            Thumbnail = new ItemThumbnailContentModel(itemMaster.Type, itemMaster.ImageId, false, false);
            var renderInitialState =
                    RenderCharacterViewModel.InitialRenderCharacterState.None;
            var wrapperType = itemMaster.Type;
            // Only the Headgear category builds a render model. For any other item type,
            // RenderCharacter stays null and the render view receives a null data context.
            switch (wrapperType)
            {
                case ItemCategoryType.Headgear:
                    // The character image and this item are passed in, with the two middle
                    // arguments null and the initial state None.
                    RenderCharacter = new RenderCharacterViewModel(characterMaster.ImageId, null, null, itemMaster, renderInitialState);
                    break;
            }
        }

        public string Name
        {
            get { return _itemMaster.GetDisplayName(); }
        }

        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public string Description
        {
            get { return _itemMaster.Description; }
        }

        public string EffectiveText
        {
            get
            {
                var builder = new StringBuilder();

                // EmptyIfNull makes a null Abilities collection yield no lines and an empty
                // string.
                foreach (var ability in (_itemMaster.Abilities).EmptyIfNull())
                {
                    var text = ability.GetAbilityText();
                    // Abilities with empty text are skipped, so they leave no blank lines.
                    if (!String.IsNullOrEmpty(text))
                    {
                        builder.AppendLine(text);
                    }
                }
                // TrimEnd removes the newline after the last line. Abilities with texts "A", ""
                // and "B" give "A" and "B" on two lines with no trailing break.
                return builder.ToString().TrimEnd();
            }
        }

        public RenderCharacterViewModel RenderCharacter
        {
            get;
            private set;
        }
    }
}
