/*
 * Startup dialog asking for GDPR consent: agree closes it with true, and close closes it with
 * false. Its model takes the privacy policy entry from the option menu master. When that entry
 * exists, the dialog labels a button with its title and opens its URL on click. Fixed texts,
 * labels and the opening sound are set once in StartInternal, while the policy binding is made for
 * each page model set.
 */
using System;
using System.Linq;
using WelneLio;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace BrateVo.DotRike.Pages.Startup
{
    [DataContextType(typeof(GdprConsentRequestDialogModel))]
    public class GdprConsentRequestDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer
    {
        [SerializeField]
        Text _descriptionText = null;
        [SerializeField]
        CommonButton _privacyPolicyButton = null;
        [SerializeField]
        CommonButton _closeButton = null;
        [SerializeField]
        CommonButton _agreeButton = null;

        Type IDataContextType.DataContextType => typeof(GdprConsentRequestDialogModel);

        /// <summary>
        /// ViewModel
        /// </summary>
        public GdprConsentRequestDialogModel ViewModel => (GdprConsentRequestDialogModel)DataContext;

        void SetBindingThis(GdprConsentRequestDialogModel value)
        {
            // Without a privacy policy entry, the button gets neither a label nor a click handler.
            if(value.PrivacyPolicy == null)
            {
                return;
            }

            _privacyPolicyButton.Label = value.PrivacyPolicy.Title;

           DataContextDisposables.Add(_privacyPolicyButton.Click.Subscribe(()=>{
               Application.OpenURL(value.PrivacyPolicy.Url);
           }));
        }

        void OnStart()
        {
            //View Model の更新
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });

            //View Model の 更新を、Viewに通知する 
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                // Every property name falls through with no view update.
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(GdprConsentRequestDialogModel.PrivacyPolicy):
                        break;

                    default:
                        break;
                }
            });


            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            //効果音：オープン
            this.Play(SoundEffects.SystemOpenDialog);

            //閉じるボタン
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            _agreeButton.Label = TermDefinition.GdprConsentRequestDialog.Agree;

            _descriptionText.text = TermDefinition.GdprConsentRequestDialog.Description;

            // The bool result is the consent: false for close, true for agree.
            Disposables.Add(this._closeButton.Click.Subscribe(()=>{
                Close(false);
            }));
            Disposables.Add(this._agreeButton.Click.Subscribe(()=>{
                Close(true);
            }));
        }
    }

    /// <summary>
    /// Bindable model whose only value is the privacy policy entry.
    /// </summary>
    public class GdprConsentRequestDialogModel : GeneratedCommon.Data.BindableBase
    {
        public OptionMenuPrivacyPolicy PrivacyPolicy { get; private set; }

        public GdprConsentRequestDialogModel(MasterRepository masters)
        {
            // Takes the first option menu item whose discriminator is PrivacyPolicy. If there is
            // none, PrivacyPolicy is null and the dialog skips its button binding.
            PrivacyPolicy = (OptionMenuPrivacyPolicy)(masters.OptionMenuSettingMaster.Items.FirstOrDefault(x => x.Discriminator == OptionMenuType.PrivacyPolicy));
        }
    }
}
