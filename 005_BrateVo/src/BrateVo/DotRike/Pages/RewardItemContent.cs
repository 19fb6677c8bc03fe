/*
 * Renders one row of a reward list: item name and icon, draw probability as a percentage, and an
 * acquired marker. Values are pushed from the view model when the data context changes. They are
 * also pushed when ItemMaster, IsAcquired or Probability raises its own property change. An
 * acquired row is tinted grey across the whole content group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(RewardItemContentModel))]
    public class RewardItemContent : CommonView, IDataContextType
    {
        [SerializeField] private GameObject _contentGroup;
        [SerializeField] private Image _thumbnailImage;
        [SerializeField] private Text _nameText;
        [SerializeField] private Text _probabilityText;
        [SerializeField] private Toggle _checkIconToggle;

        System.Type IDataContextType.DataContextType
        {
            get { return typeof(RewardItemContentModel); }
        }

        public RewardItemContentModel ViewModel
        {
            get { return (RewardItemContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(
                dc =>
                {
                    if (ViewModel == null)
                    {
                        return;
                    }
                    SetItemMaster(ViewModel == null ? null : ViewModel.ItemMaster);
                    SetIsAcquired(ViewModel == null ? null : ViewModel.IsAcquired);
                    SetProbability(ViewModel == null ? 0 : ViewModel.Probability);
                });
            SourcePropertyChangedEvent.Subscribe(
                value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "ItemMaster":
                            SetItemMaster(ViewModel == null ? null : ViewModel.ItemMaster);
                            break;
                        case "IsAcquired":
                            SetIsAcquired(ViewModel == null ? null : ViewModel.IsAcquired);
                            break;
                        case "Probability":
                            SetProbability(ViewModel == null ? 0 : ViewModel.Probability);
                            break;
                        default:
                            break;
                    }
                });
            if (ViewModel != null)
            {
                SetItemMaster(ViewModel == null ? null : ViewModel.ItemMaster);
                SetIsAcquired(ViewModel == null ? null : ViewModel.IsAcquired);
                SetProbability(ViewModel == null ? 0 : ViewModel.Probability);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        /// <summary>
        /// value must be non-null, because Name is read directly and a null ItemMaster throws
        /// NullReferenceException.
        /// </summary>
        private void SetItemMaster(ItemMaster value)
        {
            _nameText.text = value.Name;
            _thumbnailImage.SetItemIcon(value);
        }
        /// <summary>
        /// A null value hides the check icon entirely. When the value is true, every graphic is
        /// greyed at once and the toggle is set on. Otherwise the colour is restored and the toggle
        /// is set off.
        /// </summary>
        private void SetIsAcquired(bool? value)
        {
            _checkIconToggle.gameObject.SetActive(value != null);
            if (value != null && value.Value)
            {
                // Passing true includes inactive children, so graphics that are hidden now are
                // tinted as well and appear grey once they are activated.
                var graphics = _contentGroup.GetComponentsInChildren<Graphic>(true);
                foreach (var obj in graphics)
                {
                    // A zero duration applies the tint at once. With useAlpha true the alpha
                    // channel is set too, and it is 1 for both grey and white.
                    obj.CrossFadeColor(Color.gray, 0, true, true);
                }

                _checkIconToggle.isOn = true;
            }
            else
            {
                // Resetting to white covers rows that were greyed earlier, which matters when a
                // view is reused with a different model.
                var graphics = _contentGroup.GetComponentsInChildren<Graphic>(true);
                foreach (var obj in graphics)
                {
                    obj.CrossFadeColor(Color.white, 0, true, true);
                }

                _checkIconToggle.isOn = false;
            }
        }
        private void SetProbability(int value)
        {
            // Probability is stored in units of one ten-thousandth, so 2500 becomes 0.25 before
            // ToPercentage formats it with argument 1.
            _probabilityText.text = (value / 10000d).ToPercentage(1);
        }
    }
}
