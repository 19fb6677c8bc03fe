/*
 * Dialog listing one gallery's entries under its title and an unlocked-over-total progress line. A
 * tap on a row, or the game pad choosing a row, reaches Select with the row's index; Select opens
 * the monster or item detail dialog for an unlocked entry, or a short message for a locked one,
 * without waiting for either.
 */
using System;
using System.Collections;
using System.Linq;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// The list of one gallery; an unlocked entry opens its detail, a locked one a short notice.
    /// </summary>
    [DataContextType(typeof(GallerySelectionDialogModel))]
    public class GallerySelectionDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _progressText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(GallerySelectionDialogModel);

        public GallerySelectionDialogModel ViewModel => (GallerySelectionDialogModel)DataContext;

        private void OnStart()
        {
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

            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
            // Game pad row selection goes through the same Select as a click.
            Disposables.Add(new GamePadScroll(gamePad, _scrollRect, index => Select(index)));
        }

        private void SetBindingThis(GallerySelectionDialogModel value)
        {
            _titleText.text = value.Title;
            // Progress is a fraction of unlocked entries over all entries, shown through its
            // Format method.
            _progressText.text = value.Progress.Format();
            // The model fills only one of the two arrays, so the null-coalescing picks the one
            // that is set; the cast to IList gives both arrays a common type for the operator.
            _contentListView.DataContext = (IList)value.EnemyContentModels ?? value.ItemContentModels;
            // The list may hold either row type, so clicks arrive as object and are turned back
            // into an index for Select.
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<object>(x => Select(_contentListView.ItemsSource.IndexOf(x))));
        }

        /// <summary>
        /// Opens the detail at the entry's index, so its arrows browse the same list.
        /// </summary>
        private void Select(int index)
        {
            var dmf = this.GetDataBagValue<DialogModelFactory>();
            // A null EnemyContentModels means an item or equipment gallery, whose rows are in
            // ItemContentModels.
            if (ViewModel.EnemyContentModels != null)
            {
                var contents = ViewModel.EnemyContentModels;
                // Locked entries never open a detail; they get the unacquired-monster message
                // instead.
                if (contents[index].IsUnlocked)
                    this.GetDialogGroup().ShowAsync(dmf.CreateEnemyGalleryDetail(index, contents)).FireAndForget();
                else
                    this.GetDialogGroup().ShowAsync(TermDefinition.GallerySelectionDialog.UnacquiredEnemy).FireAndForget();
            }
            else
            {
                var contents = ViewModel.ItemContentModels;
                if (contents[index].IsUnlocked)
                    this.GetDialogGroup().ShowAsync(dmf.CreateItemGalleryDetail(index, contents)).FireAndForget();
                else
                    this.GetDialogGroup().ShowAsync(TermDefinition.GallerySelectionDialog.UnacquiredItem).FireAndForget();
            }
        }
    }
}
