/*
 * Shows the title-screen settings menu with three entries: volume settings, save to cloud and
 * restore from cloud. Clicking an entry or choosing it by gamepad index runs that entry's action.
 * The cloud entries start coroutines that check preconditions, read the cloud with a loading
 * indicator, ask for confirmation through CloudSaveAndRestoreDialog, and then write the local
 * backup or apply the cloud backup. The client config is saved when the dialog closes and whenever
 * the app is paused or quit while it is bound. Gamepad B is the only close path, and it closes
 * with false.
 */
namespace BrateVo.DotRike.Pages
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using TaskNavigation.Navigatables.Dialogs;
    using GeneratedCommon.Tasks;
    using BrateVo.DotRike.Dialog;
    using BrateVo.DotRike.Pages.Home;
    using BrateVo.DotRike.UI;
    using DotRike.ResourceModel;
    using WelneLio;
    using WelneLio.UI;
    using WelneLio.UI.Controls;
    using SystemAsync;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;

    [DataContextType(typeof(TitleSettingDialogModel))]
    public class TitleSettingDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText = null;
        [SerializeField]
        private ScrollRect _scrollRect = null;
        [SerializeField]
        private WelneLio.UI.Controls.ListView _contentListView = null;
        [SerializeField]
        private CommonButton _closeButton = null;

        Type IDataContextType.DataContextType => typeof(TitleSettingDialogModel);

        public TitleSettingDialogModel ViewModel => this.DataContext as TitleSettingDialogModel;

        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {

                if (this.ViewModel == null)
                    return;


                this.SetBindingThis(this.ViewModel);

            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {

                switch (value.EventArgs.PropertyName)
                {

                }
            });


            if (this.ViewModel != null)
                this.SetBindingThis(this.ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            this._titleText.text = TermDefinition.OptionMenuDialog.Title;
            this._closeButton.Label = TermDefinition.Common.Close;
            this._closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, this._closeButton, this.Disposables, () => this.Close(false));
            // The index is treated as a position in the list's ItemsSource, and the cast expects
            // every item to be an OptionMenuContentModel, which CreateContentModels guarantees.
            // The GamePadScroll is added to Disposables so that it stops when the dialog goes
            // away.
            this.Disposables.Add(
                new GamePadScroll(
                    gamePad: gamePad,
                    scroll: this._scrollRect,
                    onButtonClickDown: index =>
                    {

                        var model = (OptionMenuContentModel)this._contentListView.ItemsSource[index];
                        // Passes the model to its own action, just as the click path in
                        // SetBindingThis does, so both inputs behave the same.
                        model.SelectedAction(model);
                    }
                    ));
        }

        private void SetBindingThis(TitleSettingDialogModel value)
        {

            // ToArray enumerates the iterator once. Enumerating it again would yield new model
            // instances, so the list would no longer hold the same objects.
            this._contentListView.DataContext = this.CreateContentModels(value).ToArray();
            this.DataContextDisposables.Add(this._contentListView.ItemClicked.Subscribe<OptionMenuContentModel>(m => m.SelectedAction(m)));

            var suspend = this.GetDataBagValue<ISuspend>();
            // Saving on both pause/quit and closing persists config changes even when the app is
            // suspended or quit before the dialog closes.
            this.DataContextDisposables.Add(suspend.PausedOrQuitted.Subscribe(_ => value.SaveClientConfig()));
            this.DataContextDisposables.Add(this.Closing.Subscribe(_ => value.SaveClientConfig()));
        }

        /// <summary>
        /// A lazy iterator that yields three entries in a fixed order. That order is the index
        /// order GamePadScroll uses. Each action captures this dialog and the given model.
        /// </summary>
        private IEnumerable<OptionMenuContentModel> CreateContentModels(TitleSettingDialogModel model)
        {
            yield return new OptionMenuContentModel(
                TermDefinition.OptionMenuDialog.VolumeSettings,
                _ =>
                {

                    var m = this.GetDataBagValue<DialogModelFactory>().CreateSoundSetting();
                    // The sound dialog is started with FireAndForget, so the action returns
                    // without waiting for it to close.
                    this.GetDialogGroup().ShowAsync(m).FireAndForget();
                },
                string.Empty);
            yield return
                new OptionMenuContentModel(
                    TermDefinition.TitleSettingDialog.SaveToCloud,
                    _ =>
                    {

                        // The coroutine is started and not awaited, so the menu action returns
                        // right away while the save flow runs on its own.
                        this.SaveToCloudIterator(model).StartCoroutine().FireAndForget();
                    },
                    string.Empty
                );

            yield return
                new OptionMenuContentModel(
                    TermDefinition.TitleSettingDialog.RestoreFromCloud,
                    _ =>
                    {

                        this.RestoreFromCloudIterator(model).StartCoroutine().FireAndForget();
                    },
                    string.Empty
                );
        }

        /// <summary>
        /// Save to cloud is refused while a dungeon is suspended or before the tutorial is cleared.
        /// A failed cloud read does not stop it: backup stays null, so the confirmation shows the
        /// cloud side as empty before any overwrite.
        /// </summary>
        private IEnumerator SaveToCloudIterator(TitleSettingDialogModel model)
        {
            if (model.IsDungeonSuspended)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.SaveToCloudIsDungeonSuspendedError);
                yield break;
            }
            if (!model.IsTutorialCleared)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.SaveToCloudIsTutorialNotClearedError);
                yield break;
            }

            var cloud = this.GetDataBagValue<CloudStorage>();
            var readTask = cloud.Read();
            // The coroutine yields on the loading wrapper before it reads readTask.Result. The
            // wrapper is tied to NavigationToken.
            yield return this.GetDataBagValue<ILoading>().LoadingOn(_ => readTask, this.NavigationToken);
            var result = readTask.Result;

            Backup backup = null;
            if (result.Status.IsSuccess)
                backup = model.Deserialize(result.Data);

            // The cast to TimeSpan? lets the conditional produce null. For example, 3725 stored
            // seconds become 1:02:05.
            var ts = backup != null ? (TimeSpan?)TimeSpan.FromSeconds(backup.SyncResult.TotalDungeonPlayTimeSeconds) : null;
            var vm = this.GetDataBagValue<DialogModelFactory>().CreateCloudSaveAndRestore(true, ts, result.LastModifiedTimestamp, model.TotalDungeonPlayTime);
            var t = this.GetDialogGroup().ShowAsync<bool>(vm);
            yield return t;
            // A false result, from Back or gamepad B in the confirmation dialog, ends the flow
            // before anything is written.
            if (!t.Result)
                yield break;

            // The backup is taken from current local state only after confirmation, so it reflects
            // the state at the moment of writing.
            var localBackup = model.GetBackupData();
            var writeTask = cloud.Write(model.Serialize(localBackup));
            yield return this.GetDataBagValue<ILoading>().LoadingOn(_ => writeTask, this.NavigationToken);
            // The outcome is always reported: either the write's error message or the success
            // term.
            if (!writeTask.Result.IsSuccess)
                yield return this.GetDialogGroup().ShowAsync(writeTask.Result.ErrorMessage);
            else
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.SaveToCloudIsSuccessful);
        }

        /// <summary>
        /// Restore requires a successful read and a backup that deserializes to something other
        /// than null. Unlike save, a read failure is shown as an error and there is no tutorial
        /// check.
        /// </summary>
        private IEnumerator RestoreFromCloudIterator(TitleSettingDialogModel model)
        {
            if (model.IsDungeonSuspended)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.RestoreFromCloudIsDungeonSuspendedError);
                yield break;
            }

            var cloud = this.GetDataBagValue<CloudStorage>();
            var readTask = cloud.Read();
            yield return this.GetDataBagValue<ILoading>().LoadingOn(_ => readTask, this.NavigationToken);
            var result = readTask.Result;
            if (!result.Status.IsSuccess)
            {
                yield return this.GetDialogGroup().ShowAsync(result.Status.ErrorMessage);
                yield break;
            }

            var backup = model.Deserialize(result.Data);
            if (backup == null)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.CloudDataNotFound);
                yield break;
            }

            var ts = TimeSpan.FromSeconds(backup.SyncResult.TotalDungeonPlayTimeSeconds);
            var vm = this.GetDataBagValue<DialogModelFactory>().CreateCloudSaveAndRestore(false, ts, result.LastModifiedTimestamp, model.TotalDungeonPlayTime);
            var t = this.GetDialogGroup().ShowAsync<bool>(vm);
            yield return t;
            if (!t.Result)
                yield break;

            // The second Yes/No prompt appears only when local play time is strictly greater than
            // cloud play time. For example, local 10h and cloud 8h asks again, while equal times
            // or a larger cloud time go straight to restoring.
            if (model.TotalDungeonPlayTime > ts)
            {
                var confirmTask = this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.ConfirmRestoreFromCloud, CommonDialogMode.YesNo);
                yield return confirmTask;
                if (!confirmTask.Result)
                    yield break;
            }

            // The cloud backup is applied through the model only after every check and
            // confirmation above has passed.
            model.ResetFromBackup(backup);
            yield return this.GetDialogGroup().ShowAsync(TermDefinition.TitleSettingDialog.RestoreFromCloudIsSuccessful);
        }

        /// <summary>
        /// Deletes the cloud data by yielding on the task directly, with no loading indicator, and
        /// then shows either the error message or a fixed message.
        /// </summary>
        private IEnumerator DeleteCloudDataIterator(TitleSettingDialogModel model)
        {
            var cloud = this.GetDataBagValue<CloudStorage>();
            var deleteTask = cloud.Delete();
            yield return deleteTask;
            if (!deleteTask.Result.IsSuccess)
                yield return this.GetDialogGroup().ShowAsync(deleteTask.Result.ErrorMessage);
            else
                yield return this.GetDialogGroup().ShowAsync("削除しました。");
        }

        /// <summary>
        /// Puts the current language's display name into the ChangeLanguageSettingFormat term.
        /// </summary>
        private static string GetLanguageLabel(LocalizationManager localizationManager)
        {

            return string.Format(
                TermDefinition.OptionMenuDialog.ChangeLanguageSettingFormat,
                localizationManager.CurrentLanguageDisplayName
            );
        }
    }
}
