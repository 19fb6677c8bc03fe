/*
 * Copies the interruption data of the running dungeon. Each press of the copy button asks the
 * model for it as JSON, shows the text in the description and puts it on the clipboard; the close
 * button closes the dialog.
 */
using System;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Shows the running dungeon's interruption data as JSON and copies it to the clipboard, so a
    /// run can be reported.
    /// </summary>
    [DataContextType(typeof(DebugDungeonDialogModel))]
    public class DebugDungeonDialog : DialogBase, IDataContextType
    {
        [SerializeField] private Text _descriptionText;
        [SerializeField] private CommonButton _copyButton;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DebugDungeonDialogModel);

        public DebugDungeonDialogModel ViewModel => (DebugDungeonDialogModel)DataContext;

        protected override void StartInternal()
        {
            base.StartInternal();
            _copyButton.Label = "コピー";
            _closeButton.Label = "閉じる";
            _closeButton.Click.Subscribe(_ => Close());
            _copyButton.Click.Subscribe(_ =>
            {
                // Built on each click rather than at start, so the text matches the run at the
                // moment of copying; ViewModel must be set by then.
                var json = ViewModel.CreateDebugDungeonInterruptionDataJson();
                _descriptionText.text = json;
                new ClipboardController().CopyToClipboard(json);
            });
        }
    }
}
