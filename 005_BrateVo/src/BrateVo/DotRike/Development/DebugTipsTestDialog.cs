/*
 * Lists the model's tip rows. A click has the DialogModelFactory from the data bag build a
 * dungeon-tips dialog model for the row's TipsMaster, then shows it through the dialog group
 * without awaiting it. The close button closes this dialog.
 */
using System;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Shows the tip of the clicked row in the dungeon tips dialog.
    /// </summary>
    [DataContextType(typeof(DebugTipsTestDialogModel))]
    public class DebugTipsTestDialog : DialogBase, IDataContextType, IDialogUser
    {
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DebugTipsTestDialogModel);

        public DebugTipsTestDialogModel ViewModel => (DebugTipsTestDialogModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A later model rebinds the list; a null model returns early and leaves the
                // previous rows.
                if (ViewModel == null) return;
                _contentListView.DataContext = ViewModel.ContentModels;
            });
            // Binds a model already present at start; the subscription above handles models set
            // later.
            if (ViewModel != null) _contentListView.DataContext = ViewModel.ContentModels;
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            _closeButton.Label = "閉じる";
            _closeButton.Click.Subscribe(_ => Close());
            Disposables.Add(_contentListView.ItemClicked.Subscribe<DebugContentModel>(m =>
            {
                // The cast holds only for rows from DebugTipsTestDialogModel, whose Obj is the
                // TipsMaster itself.
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonTips((TipsMaster)m.Obj, true, true);
                this.GetDialogGroup().ShowAsync(dm).FireAndForget();
            }));
        }
    }
}
