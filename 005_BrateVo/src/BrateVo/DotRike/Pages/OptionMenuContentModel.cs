/*
 * Carries the data for one option menu entry. Label raises change notification so the button can
 * relabel itself after a toggle, while SelectedAction and IconName are fixed at construction.
 */
using System;
using System.ComponentModel;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    public class OptionMenuContentModel : BindableBase
    {
        private struct NotifyRecord
        {
            public string Label;
        }
        /// <summary>
        /// Label is stored in this struct field and updated through a ref to its member, so
        /// SetProperty writes straight into the field.
        /// </summary>
        private NotifyRecord _value;

        /// <summary>
        /// These cached event args are reused on every Label change.
        /// </summary>
        private static readonly PropertyChangedEventArgs LabelProperty = new PropertyChangedEventArgs("Label");

        public OptionMenuContentModel(string label, Action<OptionMenuContentModel> selectedAction, string iconName = "")
        {
            Label = label;
            SelectedAction = selectedAction;
            IconName = iconName;
        }

        public string Label
        {
            get { return _value.Label; }
            set
            {
                SetProperty(ref _value.Label, value, LabelProperty);
            }
        }

        public Action<OptionMenuContentModel> SelectedAction { get; private set; }

        public string IconName { get; private set; }
    }
}
