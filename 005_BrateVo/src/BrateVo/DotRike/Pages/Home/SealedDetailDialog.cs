/*
 * Shows which item categories are sealed, as seven toggles with fixed description texts. The
 * toggle states come from the view model's Sealed flags. They are reapplied when the data context
 * changes and when Sealed raises a property change. The dialog returns no result, and pressing B
 * closes it.
 */
using System;
using InGame;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(SealedDetailDialogModel))]
    public class SealedDetailDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite
    {
        /// <summary>
        /// Pairs a toggle with its description text. The inspector array must list them in the
        /// order SetSealed indexes them.
        /// </summary>
        [Serializable]
        protected struct ContentProperty
        {
            [SerializeField]
            public CommonToggle Toggle;
            [SerializeField]
            public Text Description;
        }

        [SerializeField] private Text _titleText;
        /// <summary>
        /// Must hold at least seven entries, index 0 through 6, or SetSealed throws
        /// IndexOutOfRangeException.
        /// </summary>
        [SerializeField] private ContentProperty[] _contentProperties;
        [SerializeField] private CommonButton _backButton;

        System.Type IDataContextType.DataContextType
        {
            get { return typeof(SealedDetailDialogModel); }
        }

        public SealedDetailDialogModel ViewModel
        {
            get { return (SealedDetailDialogModel)DataContext; }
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
                    SetSealed(ViewModel == null ? SealType.None : ViewModel.Sealed);
                });
            SourcePropertyChangedEvent.Subscribe(
                value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "Sealed":
                            SetSealed(ViewModel == null ? SealType.None : ViewModel.Sealed);
                            break;
                        default:
                            break;
                    }
                });
            if (ViewModel != null)
            {
                SetSealed(ViewModel == null ? SealType.None : ViewModel.Sealed);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            // 封印情報
            _titleText.text = TermDefinition.SealedDetailDialog.Title;

            // もどるボタン
            _backButton.Label = TermDefinition.Common.Back;
            _backButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Pressing B calls Close through the back button binding, which is released with
            // Disposables.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _backButton, Disposables, () => Close());
        }

        /// <summary>
        /// Each toggle is on when its flag is set in value, so combined flags turn on several rows.
        /// For example, Weapon | Food turns on rows 0 and 5, and SealType.None turns every row off.
        /// The descriptions are rewritten on every call, although they do not depend on value.
        /// </summary>
        private void SetSealed(SealType value)
        {
            _contentProperties[0].Toggle.IsOn = value.HasFlag(SealType.Weapon);     // 武器
            _contentProperties[1].Toggle.IsOn = value.HasFlag(SealType.Shield);     // 盾
            _contentProperties[2].Toggle.IsOn = value.HasFlag(SealType.Wand);       // 杖
            _contentProperties[3].Toggle.IsOn = value.HasFlag(SealType.Potion);     // 薬
            _contentProperties[4].Toggle.IsOn = value.HasFlag(SealType.Magic);      // 魔法
            _contentProperties[5].Toggle.IsOn = value.HasFlag(SealType.Food);       // 食料
            _contentProperties[6].Toggle.IsOn = value.HasFlag(SealType.Crystal);    // 結晶
            _contentProperties[0].Description.text = TermDefinition.SealedDetailDialog.SealedWeaponDescription;     // 武器
            _contentProperties[1].Description.text = TermDefinition.SealedDetailDialog.SealedShieldDescription;     // 盾
            _contentProperties[2].Description.text = TermDefinition.SealedDetailDialog.SealedWandDescription;       // 杖
            _contentProperties[3].Description.text = TermDefinition.SealedDetailDialog.SealedPotionDescription;     // 薬
            _contentProperties[4].Description.text = TermDefinition.SealedDetailDialog.SealedMagicDescription;      // 魔法
            _contentProperties[5].Description.text = TermDefinition.SealedDetailDialog.SealedFoodDescription;       // 食料
            _contentProperties[6].Description.text = TermDefinition.SealedDetailDialog.SealedCrystalDescription;    // 結晶
        }
    }
}
