/*
 * Dialog that shows a list of dungeon items with the model's title and description and returns the
 * chosen DungeonItem as its result. A tap on a row, or the game pad choosing a row, closes with
 * that row's item; the close button or B closes with null. When the list is empty a no-items text
 * is shown in its place.
 */
using System;
using System.Linq;
using InGame;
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
    /// Lets the player pick one item; closes with it, or with null when closed.
    /// </summary>
    [DataContextType(typeof(DungeonTargetItemSelectionDialogModel))]
    public class DungeonTargetItemSelectionDialog : ResultDialogBase<DungeonItem>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private Text _contentListText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DungeonTargetItemSelectionDialogModel);

        public DungeonTargetItemSelectionDialogModel ViewModel => (DungeonTargetItemSelectionDialogModel)DataContext;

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
            var gamePad = this.GetDataBagValue<GamePadController>();
            // Null is the result for no choice, so callers must handle it.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(null), true);
            Disposables.Add(_contentListView.ItemClicked.Subscribe<DungeonItemSelectionContentModel>(x => Close(x.Item)));
            // The game pad gives a row index; the row is looked up in the list view's items and
            // its item becomes the result, as with a tap.
            Disposables.Add(new GamePadScroll(gamePad, _scrollRect, index => Close(((DungeonItemSelectionContentModel)_contentListView.ItemsSource[index]).Item)));
        }

        private void SetBindingThis(DungeonTargetItemSelectionDialogModel value)
        {
            _titleText.text = value.Title;
            _descriptionText.text = value.Description;
            // The placeholder is cleared whenever at least one row exists.
            _contentListText.text = value.ContentModels.Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            // Rows are DungeonItemSelectionContentModel, the type both close handlers cast to.
            _contentListView.DataContext = value.ContentModels;
        }
    }
}
