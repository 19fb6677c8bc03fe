/*
 * Lists the equipment from DungeonItemRetrievalDialogModel.ContentModels and offers to keep it in
 * return for watching a movie ad. A or the watch button asks AdManager to show the ad, and the
 * dialog closes with true only when that task gives true. B or Close closes with false. The
 * description and button labels are fixed terms, not values taken from the model.
 */
using System;
using GeneratedCommon.Tasks;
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
    /// Offers to keep the listed equipment for watching a movie ad. Closes with true when it is
    /// kept (also when no ad is available), false when declined or the ad failed.
    /// </summary>
    [DataContextType(typeof(DungeonItemRetrievalDialogModel))]
    public class DungeonItemRetrievalDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer
    {
        [SerializeField] private Text _descriptionText;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _watchButton;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DungeonItemRetrievalDialogModel);

        public DungeonItemRetrievalDialogModel ViewModel => (DungeonItemRetrievalDialogModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                // Only the list is bound to the model, and it is set again whenever the data
                // context changes.
                _contentListView.DataContext = ViewModel.ContentModels;
            });
            if (ViewModel != null) _contentListView.DataContext = ViewModel.ContentModels;
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _descriptionText.text = TermDefinition.ConfirmWatchMovieRewardDialog.Description;
            _watchButton.Label = TermDefinition.ConfirmWatchMovieRewardDialog.Free;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // These handlers are held in Disposables and last as long as the dialog does.
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.A, _watchButton, Disposables, () =>
            {
                // Leaving the dialog cancels the ad through NavigationToken.
                this.GetDataBagValue<AdManager>().ShowMovieRewardAsync(TermDefinition.DungeonItemRetrievalDialog.SoldOut, NavigationToken)
                    .OnSuccess(r =>
                    {
                        // On a false result the dialog stays open, so the player can press watch
                        // again or close.
                        if (r) Close(true);
                    }).FireAndForget();
            });
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(false));
        }
    }
}
