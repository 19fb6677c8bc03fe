/*
 * Lists the model's rows and plays the drama of the clicked one. OnStart binds the list to the
 * model's rows now and again whenever the data context changes. StartInternal wires the close
 * button and a click handler that turns the row back into its category and drama id and passes
 * them to PlayDrama.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Plays the drama of the clicked row.
    /// </summary>
    [DataContextType(typeof(DebugDramaTestDialogModel))]
    public class DebugDramaTestDialog : DialogBase, IDataContextType, IDramaConsumer
    {
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DebugDramaTestDialogModel);

        public DebugDramaTestDialogModel ViewModel => (DebugDramaTestDialogModel)DataContext;

        private void OnStart()
        {
            // A later model rebinds the list; a null model returns early and leaves the previous
            // rows showing.
            DataContextChanged.Subscribe(dc =>
            {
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
                // The cast holds only for rows built by DebugDramaTestDialogModel, whose Obj is a
                // KeyValuePair of category and drama id.
                var drama = (KeyValuePair<DramaCategory, int>)m.Obj;
                // The returned task is not awaited, and CancellationToken.None means no token can
                // cancel the drama.
                this.PlayDrama(drama.Key, drama.Value, CancellationToken.None).FireAndForget();
            }));
        }
    }
}
