/*
 * A list entry button for the option menu that mirrors an OptionMenuContentModel: its Label
 * becomes the button label and its IconName selects an icon sprite. Values are applied on start
 * when a model exists, on each data context change, and on Label or IconName change notifications.
 * SelectedAction is matched but ignored here, because the dialog invokes it.
 */
using System;
using BrateVo.DotRike.UI;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(OptionMenuContentModel))]
    public class OptionMenuContent : CommonButton, IDataContextType
    {
        [SerializeField]
        private Image _iconImage = null;

        [SerializeField]
        private Sprite[] _iconSprites = null;

        Type IDataContextType.DataContextType
        {
            get { return typeof(OptionMenuContentModel); }
        }

        public OptionMenuContentModel ViewModel
        {
            get { return (OptionMenuContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (ViewModel == null)
                    {
                        return;
                    }
                    SetLabel(ViewModel?.Label);
                    SetIconName(ViewModel?.IconName);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "Label":
                            SetLabel(ViewModel?.Label);
                            break;
                        case "SelectedAction":
#pragma warning disable 162, 429
                            break;
#pragma warning restore 162, 429
                        case "IconName":
                            SetIconName(ViewModel?.IconName);
                            break;
                    }
                });

            if (ViewModel != null)
            {
                SetLabel(ViewModel?.Label);
                SetIconName(ViewModel?.IconName);
            }

        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        private void SetLabel(string value)
        {
            // Label belongs to the CommonButton base, so the entry's text updates in place without
            // rebuilding the list.
            Label = value;
        }

        private void SetIconName(string value)
        {
            // The icon shows only on Android with a non-empty name. For example, "Controller" on
            // iPhone, or an empty name on any platform, deactivates the icon object, and no branch
            // here activates it again.
            if (!string.IsNullOrEmpty(value) && Application.platform == RuntimePlatform.Android)
            {
                // Passes the name together with the serialized _iconSprites array to SetSprite.
                _iconImage.SetSprite(_iconSprites, value);
            }
            else
            {
                _iconImage.gameObject.SetActive(false);
            }
        }
    }
}
