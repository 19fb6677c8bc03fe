using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using GeneratedCommon;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;


namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    ///     ダンジョンのメニューを定義するダイアログ
    /// </summary>
    [DataContextType(typeof(DungeonMenuDialogModel))]
    public class DungeonMenuDialog : ResultDialogBase<DungeonMenuDialogResult>, IDataContextType, IAudioConsumer, IComposite
    {
        //================================
        // private members
        //================================
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType { get { return typeof(DungeonMenuDialogModel); } }

        public DungeonMenuDialogModel ViewModel { get { return (DungeonMenuDialogModel)DataContext; } }
        
        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                this.SetBindingThis(this.ViewModel);
            });

            // ViewModelのプロパティからの通知を受け取る
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ContentModels":
                        break;
                }
            });

            if (this.ViewModel != null) this.SetBindingThis(this.ViewModel);
        }

        /// <summary>
        /// Subscriptions are made before the sound, labels and gamepad bindings are set up. All
        /// gamepad registrations go into Disposables, so they end with the dialog.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.DungeonMenuDialog.Menu;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var pad = this.GetDataBagValue<GamePadController>();
            // B closes the dialog through Close(), which passes no menu result.
            pad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(), true);

            // ゲームパッド操作
            this.Disposables.Add(new GamePadScroll(pad, _scrollRect, index =>
            {
                var item = (DungeonMenuContentModel)this._contentListView.ItemsSource[index];
                Close(item.Result);
            }));
        }
        
        /// <summary>
        /// Makes the model's array the list view's data context and routes item clicks to Close
        /// with that item's Result.
        /// </summary>
        private void SetBindingThis(DungeonMenuDialogModel value)
        {
            _contentListView.DataContext = value.ContentModels;

            // The click subscription goes into DataContextDisposables, not Disposables, so it
            // belongs to the current data context binding.
            this.DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<DungeonMenuContentModel>(item =>
            {
                Close(item.Result);
            }));
        }
    }

    public class DungeonMenuDialogModel : BindableBase
    {
        //================================
        // public methods
        //================================

        public DungeonMenuDialogModel(bool isTutorial)
        {
            // ToArray runs the iterator once. The list then keeps the same entry instances and a
            // fixed order, which the gamepad indices rely on.
            ContentModels = CreateContentModels(isTutorial).ToArray();
        }


        //================================
        // private definitions
        //================================

        private struct NotifyRecord
        {
            public DungeonMenuContentModel[] ContentModels;
        }


        //================================
        // public attributes
        //================================

        public DungeonMenuContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { this.SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }


        //================================
        // private members
        //================================

        private IEnumerable<DungeonMenuContentModel> CreateContentModels(bool isTutorial)
        {
            yield return new DungeonMenuContentModel(TermDefinition.DungeonMenuDialog.ShowFoot, new DungeonMenuDialogResult(DungeonMenuType.ShowFoot));
            yield return new DungeonMenuContentModel(TermDefinition.DungeonMenuDialog.ShowStatus, new DungeonMenuDialogResult(DungeonMenuType.ShowStatus));
            yield return new DungeonMenuContentModel(TermDefinition.DungeonMenuDialog.ShowMessageHistory, new DungeonMenuDialogResult(DungeonMenuType.ShowMessageHistory));
            yield return new DungeonMenuContentModel(TermDefinition.DungeonMenuDialog.Interupt, new DungeonMenuDialogResult(DungeonMenuType.ShowDungeonInterruption));
            // The give-up entry is offered only outside the tutorial. Every entry after it moves
            // up one index in the tutorial.
            if (!isTutorial)
            {
                yield return new DungeonMenuContentModel(TermDefinition.DungeonMenuDialog.GiveUp, new DungeonMenuDialogResult(DungeonMenuType.ShowDungeonGiveUp));
            }
            yield return new DungeonMenuContentModel(TermDefinition.DungeonMenuDialog.Setting, new DungeonMenuDialogResult(DungeonMenuType.ShowSettings));
            yield return new DungeonMenuContentModel(TermDefinition.GallerySelectionDialog.EnemyGallery, new DungeonMenuDialogResult(DungeonMenuType.ShowEnemyGallery));
            yield return new DungeonMenuContentModel(TermDefinition.GallerySelectionDialog.ItemGallery, new DungeonMenuDialogResult(DungeonMenuType.ShowItemGallery));
            yield return new DungeonMenuContentModel(TermDefinition.GallerySelectionDialog.EquipmentGallery, new DungeonMenuDialogResult(DungeonMenuType.ShowEquipmentGallery));
        }
        
        private NotifyRecord _value;

        /// <summary>
        ///     コンテンツ一覧
        /// </summary>
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");
    }
}
