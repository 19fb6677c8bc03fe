/*
 * Holds one language entry and its selection flag for the option menu, with Label read from
 * LanguageMaster.Name on each access.
 */
using System.ComponentModel;
using BrateVo.DotRike.UI;
using Object = UnityEngine.Object;

namespace BrateVo.DotRike.Pages
{
    public class OptionMenuSelectLanguageContentModel : GeneratedCommon.Data.BindableBase
    {
        public OptionMenuSelectLanguageContentModel(LanguageMaster languageMaster, bool isSelected = false)
        {
            LanguageMaster = languageMaster;
            IsSelected = isSelected;
        }

        public bool IsSelected
        {
            get { return _value.IsSelected; }
            // IsSelected lives in the NotifyRecord struct field and is written by reference
            // through SetProperty with the shared cached event args; the constructor also goes
            // through this setter.
            set { SetProperty(ref _value.IsSelected, value, IsSelectedProperty); }
        }

        public LanguageMaster LanguageMaster { get; private set; }

        public string Label
        {
            get { return LanguageMaster.Name; }
        }

        private struct NotifyRecord
        {
            public bool IsSelected;
        }

        private NotifyRecord _value;

        private static readonly PropertyChangedEventArgs IsSelectedProperty = new PropertyChangedEventArgs("IsSelected");

    }
}
