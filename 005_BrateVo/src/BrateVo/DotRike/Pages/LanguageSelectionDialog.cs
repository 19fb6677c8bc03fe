/*
 * Lets the player pick a language from a list and returns the chosen LanguageMaster as the dialog
 * result. LanguageSelectionDialogModel makes one content model for each language master and
 * records the current language code. The dialog wraps these content models in a
 * SelectableCollection, preselects the current language and hands the collection to the list view.
 * Each row is a LanguageSelectionContent button that shows the language name and shows selection
 * through an icon. OK closes the dialog with the master of the selected row. Binding happens once
 * at start and again whenever the data context changes.
 */
namespace BrateVo.DotRike.Pages
{
    using System;
    using System.Linq;
    using GeneratedCommon.Data;
    using WelneLio;
    using WelneLio.UI;
    using WelneLio.UI.Controls;
    using BrateVo.DotRike.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;

    /// <summary>
    /// A list row that is also a CommonButton. Its label comes from the model's Label, and IsOn is
    /// backed entirely by whether the selected icon is active.
    /// </summary>
    [DataContextType(typeof(LanguageSelectionContentModel))]
    public class LanguageSelectionContent : CommonButton, IToggleContent, IDataContextType
    {
        [SerializeField]
        private Image _selectedIconImage = null;

        System.Type IDataContextType.DataContextType => typeof(LanguageSelectionContentModel);

        public LanguageSelectionContentModel ViewModel => this.DataContext as LanguageSelectionContentModel;

        /// <summary>
        /// Sets the label at start when a model is present, again on every data context change that
        /// yields a model, and on a Label property change.
        /// </summary>
        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {

                if (this.ViewModel == null)
                    return;


                this.SetLabel(this.ViewModel?.Label);

            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {

                switch (value.EventArgs.PropertyName)
                {

                    case "IsSelected":
                    case nameof(this.ViewModel.LanguageMaster):
                        break;
                    case nameof(this.ViewModel.Label):
                        this.SetLabel(this.ViewModel?.Label);
                        break;
                }
            });


            if (this.ViewModel != null)
                this.SetLabel(this.ViewModel?.Label);
        }

        public bool IsOn
        {

            // IsOn keeps no separate flag, so reading it reports the icon's own activeSelf, and
            // setting it shows or hides the icon.
            get => this._selectedIconImage.gameObject.activeSelf;
            set => this._selectedIconImage.gameObject.SetActive(value);
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();
        }

        private void SetLabel(string value)
        {

            this.Label = value;
        }
    }

    public class LanguageSelectionContentModel : BindableBase
    {
        public LanguageSelectionContentModel(LanguageMaster languageMaster)
        {
            this.LanguageMaster = languageMaster;
        }

        public LanguageMaster LanguageMaster { get; private set; }
        /// <summary>
        /// Label is computed from LanguageMaster.Name on each read instead of being stored.
        /// </summary>
        public string Label => this.LanguageMaster.Name;
    }

    /// <summary>
    /// The result type is LanguageMaster, so the caller gets the whole master record, not just a
    /// code or a name.
    /// </summary>
    [DataContextType(typeof(LanguageSelectionDialogModel))]
    public class LanguageSelectionDialog : TaskNavigation.Navigatables.Dialogs.ResultDialogBase<LanguageMaster>, IDataContextType, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText = null;
        [SerializeField]
        private ListView _contentListView = null;
        [SerializeField]
        private CommonButton _okButton = null;

        System.Type IDataContextType.DataContextType => typeof(LanguageSelectionDialogModel);

        public LanguageSelectionDialogModel ViewModel => this.DataContext as LanguageSelectionDialogModel;

        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {

                if (this.ViewModel == null)
                    return;


                this.SetBindingThis(this.ViewModel);

            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {

                switch (value.EventArgs.PropertyName)
                {

                    case nameof(this.ViewModel.ContentModels):
                    case nameof(this.ViewModel.Code):
                        break;
                }
            });


            if (this.ViewModel != null)
                this.SetBindingThis(this.ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            // The subtext goes on a second line in smaller type through the <size=24> rich text
            // tag that Unity UI Text understands.
            this._titleText.text = $"{TermDefinition.SelectLanguageDialog.Title}\n<size=24>{TermDefinition.SelectLanguageDialog.SubText}</size>";
            this._okButton.Label = TermDefinition.Common.Decide;
        }

        /// <summary>
        /// Builds the selectable list from the model and preselects the entry whose
        /// LanguageMaster.Code equals the current code. First throws InvalidOperationException when
        /// ContentModels is empty or no entry matches, so the current language must appear among
        /// the masters.
        /// </summary>
        private void SetBindingThis(LanguageSelectionDialogModel value)
        {

            // Copied into an array so that the same instances serve both the collection and the
            // IndexOf lookup below.
            var models = value.ContentModels.ToArray();
            var selectableModels = new SelectableCollection<LanguageSelectionContentModel>(models, true);
            selectableModels.SelectedIndex = selectableModels.IndexOf(models.First(x => x.LanguageMaster.Code == value.Code));
            this._contentListView.DataContext = selectableModels;
            // The handler reads SelectedItem when OK is clicked, not when binding, so the dialog
            // returns whatever row is selected at that moment. The subscription goes in
            // DataContextDisposables, which ties it to the current data context.
            this.DataContextDisposables.Add(this._okButton.Click.Subscribe(_ => this.Close(selectableModels.SelectedItem.LanguageMaster)));
        }
    }

    public class LanguageSelectionDialogModel : BindableBase
    {
        public LanguageSelectionDialogModel(MasterRepository masters, LocalizationManager manager)
        {

            // ContentModels follows the order of masters.Languages, with one content model for
            // each language master.
            this.ContentModels = masters.Languages.Select(x => new LanguageSelectionContentModel(x)).ToArray();
            this.Code = manager.LanguageCode;
        }

        public LanguageSelectionContentModel[] ContentModels { get; private set; }
        public LanguageCode Code { get; private set; }
    }
}
