/*
 * Dialog that shows the salvaged items of a run as rows, with the model's description above them;
 * it only displays and offers a close button. OnStart binds the model at once if one is set and
 * again whenever the data context changes.
 */
using System;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// Lists the items brought home from a run.
    /// </summary>
    [DataContextType(typeof(DungeonSalvagedItemDialogModel))]
    public class DungeonSalvagedItemDialog : DialogBase, IDataContextType, IAudioConsumer
    {
        [SerializeField] private Text _descriptionText;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DungeonSalvagedItemDialogModel);

        public DungeonSalvagedItemDialogModel ViewModel => (DungeonSalvagedItemDialogModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            // B on the game pad closes the dialog the same way as the close button.
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(), true);
        }

        private void SetBindingThis(DungeonSalvagedItemDialogModel value)
        {
            // The description already carries the cursed-equipment line when it applies, so the
            // view sets it as it is.
            _descriptionText.text = value.Description;
            // Each row is an item selection content, with equipped ones flagged by the model.
            _contentListView.DataContext = value.ContentModels;
        }
    }
}
