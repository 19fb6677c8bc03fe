/*
 * Holds the dialog's title, description and one or two RangedValues. SetValue1 and SetValue2
 * replace a value with a clamped copy through RangedValue.With. SetProperty then raises
 * PropertyChanged with cached event args.
 */
using System.ComponentModel;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Edits one value, or two when a second range is given; the caller reads the values after
    /// the dialog closes.
    /// </summary>
    public class DebugRangeEditorDialogModel : BindableBase
    {
        static readonly PropertyChangedEventArgs Value1Property = new PropertyChangedEventArgs(nameof(Value1));
        static readonly PropertyChangedEventArgs Value2Property = new PropertyChangedEventArgs(nameof(Value2));

        /// <summary>
        /// Both values sit in one struct field, and SetProperty writes into its fields by
        /// reference.
        /// </summary>
        struct NotifyRecord
        {
            public RangedValue Value1;
            public RangedValue? Value2;
        }

        NotifyRecord _value;

        public DebugRangeEditorDialogModel(string title, string description, RangedValue val1, RangedValue? val2)
        {
            Title = title;
            Description = description;
            _value.Value1 = val1;
            _value.Value2 = val2;
        }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public RangedValue Value1
        {
            get { return _value.Value1; }
            private set { SetProperty(ref _value.Value1, value, Value1Property); }
        }

        public RangedValue? Value2
        {
            get { return _value.Value2; }
            private set { SetProperty(ref _value.Value2, value, Value2Property); }
        }

        public void SetValue1(float value)
        {
            Value1 = Value1.With(value);
        }

        public void SetValue2(float value)
        {
            // With no second range the call does nothing, so a stray slider event leaves Value2
            // null.
            if (Value2.HasValue) Value2 = Value2.Value.With(value);
        }
    }
}
