/*
 * Dialog that turns DungeonSettingDialogModel.SettingTypes into option rows; a tap, or the game
 * pad choosing a row, runs that row's action. The action either opens the sound dialog or asks the
 * model to flip the setting and then rereads the label. Nothing is stored on each flip; the model
 * is saved when the dialog closes or the app pauses or quits.
 */
using System;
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

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// In-run settings: the sound row opens the sound dialog, the other rows flip their setting
    /// and relabel. The settings are saved on close and on pause or quit.
    /// </summary>
    [DataContextType(typeof(DungeonSettingDialogModel))]
    public class DungeonSettingDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DungeonSettingDialogModel);

        public DungeonSettingDialogModel ViewModel => (DungeonSettingDialogModel)DataContext;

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
            _titleText.text = TermDefinition.DungeonSettingDialog.Title;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(), true);
            // The game pad picks rows by index, so the index is looked up in the list view's items
            // and runs the same action as a tap.
            Disposables.Add(new GamePadScroll(gamePad, _scrollRect, index =>
            {
                var model = (OptionMenuContentModel)_contentListView.ItemsSource[index];
                model.SelectedAction(model);
            }));
        }

        private void SetBindingThis(DungeonSettingDialogModel value)
        {
            _contentListView.DataContext = DungeonSettingDialogModel.SettingTypes
                .Select(type => new OptionMenuContentModel(value.GetLabel(type), m =>
                {
                    // The sound row opens its own dialog without waiting for it and keeps its
                    // label, since Toggle changes nothing for it.
                    if (type == DungeonSettingType.Sound)
                    {
                        this.GetDialogGroup().ShowAsync(this.GetDataBagValue<DialogModelFactory>().CreateSoundSetting()).FireAndForget();
                        return;
                    }
                    // Toggle first, then relabel: the label is read back from the model, so
                    // reversing the order would show the old state.
                    value.Toggle(type);
                    m.Label = value.GetLabel(type);
                }))
                .ToArray();
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<OptionMenuContentModel>(m => m.SelectedAction(m)));
            // These subscriptions sit in DataContextDisposables, so they belong to this model;
            // flips made before a pause or quit are saved then too.
            DataContextDisposables.Add(this.GetDataBagValue<ISuspend>().PausedOrQuitted.Subscribe(_ => value.SaveClientConfig()));
            DataContextDisposables.Add(Closing.Subscribe(_ => value.SaveClientConfig()));
        }
    }
}
