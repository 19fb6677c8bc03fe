/*
 * Binds a FavoriteMonstersDialogModel to the dialog: its ContentModels fill the list, a click on
 * an item toggles that monster in the model and rewrites the count, and gamepad A or OK closes
 * with the result of Save while B or Close closes with false. Binding runs once at start for a
 * model already set and again on each later data-context change. The click and button handlers are
 * added to DataContextDisposables.
 */
using System;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Ranch
{
    /// <summary>
    /// The tamed monsters: a click marks or unmarks one as favourite; OK keeps the marks and
    /// closes with whether they changed, Close leaves them (false).
    /// </summary>
    [DataContextType(typeof(FavoriteMonstersDialogModel))]
    public class FavoriteMonstersDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _countText;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _okButton;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(FavoriteMonstersDialogModel);

        public FavoriteMonstersDialogModel ViewModel => (FavoriteMonstersDialogModel)DataContext;

        /// <summary>
        /// Subscribing first and then binding the current model covers both a model set before
        /// Start and one set later; a null context binds nothing.
        /// </summary>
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
            _titleText.text = TermDefinition.FavoriteMonstersDialog.Title;
            _okButton.Label = TermDefinition.Common.Ok;
            _closeButton.Label = TermDefinition.Common.Close;
            // Close uses the cancel sound; the OK button keeps its own.
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(FavoriteMonstersDialogModel value)
        {
            _contentListView.DataContext = value.ContentModels;
            _countText.text = value.FavoriteCount.ToString();
            // The model raises PropertyChanged for FavoriteCount, but nothing here listens to it,
            // so the handler writes the count text itself after each toggle.
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<EnemyGallerySelectionContentModel>(x =>
            {
                value.ToggleFavorite(x);
                _countText.text = value.FavoriteCount.ToString();
            }));

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Save returns true only when the marks differ from the stored ones, so the caller
            // learns through the result whether anything was written; Close(false) leaves the
            // stored marks as they were.
            gamePad.ClickButtonDown(GamePadController.ButtonType.A, _okButton, DataContextDisposables, () => Close(value.Save()));
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(false));
        }
    }
}
