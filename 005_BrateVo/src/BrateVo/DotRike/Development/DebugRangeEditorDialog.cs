/*
 * Edits a DebugRangeEditorDialogModel with sliders. On start and on each new data context,
 * SetBindingThis copies the title, the description and each range's label and bounds to the
 * controls. It also subscribes each slider to the model's setter, so moving a slider updates the
 * model. The second slider and its label are shown only when the model has a second value.
 */
using System;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Two sliders over the model's ranges; the second is hidden when the model has one value.
    /// </summary>
    [DataContextType(typeof(DebugRangeEditorDialogModel))]
    public class DebugRangeEditorDialog : DialogBase, IDataContextType
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private Text _label1Text;
        [SerializeField] private Slider _slider1;
        [SerializeField] private Text _label2Text;
        [SerializeField] private Slider _slider2;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DebugRangeEditorDialogModel);

        public DebugRangeEditorDialogModel ViewModel => (DebugRangeEditorDialogModel)DataContext;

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
            _closeButton.Label = "閉じる";
            _closeButton.Click.Subscribe(_ => Close());
        }

        private void SetBindingThis(DebugRangeEditorDialogModel value)
        {
            _titleText.text = value.Title;
            _descriptionText.text = value.Description;
            SetSlider(_label1Text, _slider1, value.Value1);
            // Kept in DataContextDisposables, which ties the subscription to the current data
            // context.
            DataContextDisposables.Add(_slider1.OnValueChangedAsObservable().Subscribe(v => value.SetValue1(v)));
            // Hiding by HasValue also hides the second slider again when a later model has only
            // one value.
            _slider2.gameObject.SetActive(value.Value2.HasValue);
            _label2Text.gameObject.SetActive(value.Value2.HasValue);
            if (!value.Value2.HasValue) return;
            SetSlider(_label2Text, _slider2, value.Value2.Value);
            DataContextDisposables.Add(_slider2.OnValueChangedAsObservable().Subscribe(v => value.SetValue2(v)));
        }

        private static void SetSlider(Text label, Slider slider, RangedValue range)
        {
            label.text = range.Label;
            // Bounds go before the value: a Unity Slider clamps value to minValue..maxValue, so
            // setting value first could clip it against the previous range.
            slider.minValue = range.Min;
            slider.maxValue = range.Max;
            slider.value = range.Value;
        }
    }
}
