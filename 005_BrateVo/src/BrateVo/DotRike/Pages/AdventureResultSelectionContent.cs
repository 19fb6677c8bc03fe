/*
 * Shows one AdventureResultSelectionContentModel as a list row by copying the model's ready-made
 * strings into the texts and toggling the current-run icon by IsCurrent. The copy runs at
 * StartInternal if a model is already set, and again on each data context change, so a row that is
 * given a new model later shows that model.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One adventure row: rank, dungeon, outcome, score or clear time and date; the run just
    /// ended is marked.
    /// </summary>
    [DataContextType(typeof(AdventureResultSelectionContentModel))]
    public class AdventureResultSelectionContent : CommonButton, IDataContextType
    {
        [SerializeField] private Text _rankText;
        [SerializeField] private Text _dungeonNameText;
        [SerializeField] private Text _resultText;
        [SerializeField] private Text _scoreLabelText;
        [SerializeField] private Text _scoreValueText;
        [SerializeField] private Text _dateText;
        [SerializeField] private Image _currentIconImage;

        Type IDataContextType.DataContextType => typeof(AdventureResultSelectionContentModel);

        public new AdventureResultSelectionContentModel ViewModel => (AdventureResultSelectionContentModel)DataContext;

        /// <summary>
        /// Binding is done by hand. A null data context returns early and leaves the texts as they
        /// were.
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
        }

        private void SetBindingThis(AdventureResultSelectionContentModel value)
        {
            _rankText.text = value.RankText;
            _dungeonNameText.text = value.DungeonName;
            _resultText.text = value.ResultText;
            _scoreLabelText.text = value.ScoreLabel;
            _scoreValueText.text = value.ScoreText;
            _dateText.text = value.DateText;
            // SetActive hides the marker on every row except the run that just ended.
            _currentIconImage.gameObject.SetActive(value.IsCurrent);
        }
    }
}
