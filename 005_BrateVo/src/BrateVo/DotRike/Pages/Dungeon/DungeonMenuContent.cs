/*
 * Builds one entry of the dungeon menu: a button whose label is its model's title.
 * DungeonMenuContentModel pairs that title with the DungeonMenuDialogResult the menu returns when
 * the entry is chosen. Type reads through to Result.Type.
 */
using System;
using System.ComponentModel;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;


namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// ダンジョンメニューの中身に表示するコンテンツ。
    /// </summary>
    [DataContextType(typeof(DungeonMenuContentModel))]
    public class DungeonMenuContent : CommonButton, IDataContextType
    {
        Type IDataContextType.DataContextType { get { return typeof(DungeonMenuContentModel); } }

        public new DungeonMenuContentModel ViewModel { get { return (DungeonMenuContentModel)DataContext; } }

        /// <summary>
        /// Subscribes to data context changes and then binds once, so a model set before start is
        /// shown too.
        /// </summary>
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
                    case "Title":
                        break;

                    case "Result":
                        break;

                    case "Type":
                        break;
                }
            });

            // Covers a view model that was assigned before the subscriptions existed.
            if (this.ViewModel != null) this.SetBindingThis(this.ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
        }

        /// <summary>
        /// Only the title is shown. The Result is read by DungeonMenuDialog when the entry is
        /// clicked.
        /// </summary>
        private void SetBindingThis(DungeonMenuContentModel value)
        {
            Label = value.Title;
        }
    }

    public class DungeonMenuContentModel : BindableBase
    {
        public DungeonMenuContentModel(string title, DungeonMenuDialogResult result)
        {
            Title = title;
            Result = result;
        }

        private struct NotifyRecord
        {
            /// <summary>
            ///  メニューに表示するタイトル
            /// </summary>
            public string Title;
        }

        public string Title
        {
            get { return _value.Title; }
            // Raises the Title notification. The view sets its label only when it binds, not on
            // this notification.
            set { this.SetProperty(ref _value.Title, value, TitleProperty); }
        }

        public DungeonMenuDialogResult Result
        {
            get;
            private set;
        }

        public DungeonMenuType Type
        {
            // Read-only shortcut that is never stored, so it always matches Result.
            get { return this.Result.Type; }
        }

        private NotifyRecord _value;

        private static readonly PropertyChangedEventArgs TitleProperty = new PropertyChangedEventArgs("Title");
    }
}
