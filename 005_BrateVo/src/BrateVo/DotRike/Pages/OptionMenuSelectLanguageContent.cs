/*
 * Displays one language choice as a toggle whose label and on state come from
 * OptionMenuSelectLanguageContentModel. Binding attaches the toggle to the nearest ToggleGroup
 * above it and writes the language name into the toggle's first child Text. Changes to IsSelected
 * in the model set the toggle's isOn, and pointer clicks on the toggle are forwarded as this view
 * on the Click stream.
 */
using System;

using WelneLio;
using WelneLio.UI;
using WelneLio.UI.Controls;

using BrateVo.DotRike.UI;


using UniRx;
using UniRx.Triggers;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// Option Menu 画面にある、言語選択のコンテンツを表すコンポーネントです。
    /// </summary>
    [DataContextType(typeof(OptionMenuSelectLanguageContentModel))]
    public class OptionMenuSelectLanguageContent : CommonView, IDataContextType
    {
        [SerializeField]
        private Toggle _contentToggle;

        Type IDataContextType.DataContextType
        {
            get { return typeof(OptionMenuSelectLanguageContentModel); }
        }

        /// <summary>
        /// このビューか保持する ModelView を取得します。
        /// </summary>
        public OptionMenuSelectLanguageContentModel ViewModel
        {
            get { return (OptionMenuSelectLanguageContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
                // The selection is applied after the group and label, whenever a new model
                // arrives.
                SetIsSelected(ViewModel == null ? false : ViewModel.IsSelected);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(OptionMenuSelectLanguageContentModel.IsSelected):
                        SetIsSelected(ViewModel == null ? false : ViewModel.IsSelected);
                        break;
                    case "LanguageCode":
                        break;
                    case nameof(OptionMenuSelectLanguageContentModel.Label):
                        break;
                    default:
                        break;
                }
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsSelected(ViewModel == null ? false : ViewModel.IsSelected);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            // Only pointer clicks are forwarded; isOn changes made in code, such as through
            // SetIsSelected, emit nothing on _Click.
            Disposables.Add(
                _contentToggle.OnPointerClickAsObservable()
                              .Subscribe(_ => _Click.OnNext(this)));
        }

        /// <summary>
        /// このViewが格納するViewModelをセットします。
        /// </summary>
        /// <param name="value"></param>
        private void SetBindingThis(OptionMenuSelectLanguageContentModel value)
        {
            // Looks up the group on each bind; when no ToggleGroup exists among the parents, the
            // toggle keeps whatever group it had.
            var group = GetComponentInParent<ToggleGroup>();
            if (group != null)
            {
                _contentToggle.group = group;
            }

            // Takes the first Text found under the toggle; if there is none, the label is not
            // written anywhere.
            var contentText = _contentToggle.GetComponentInChildren<Text>();
            if (contentText != null)
            {
                contentText.text = value.Label;
            }
        }

        private void SetIsSelected(bool value)
        {
            // Writing isOn lets the model's selection drive the toggle; inside a ToggleGroup,
            // turning one toggle on turns the others off.
            _contentToggle.isOn = value;
        }
    }
}
