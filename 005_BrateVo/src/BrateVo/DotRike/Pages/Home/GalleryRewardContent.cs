/*
 * A list item view that shows a gallery reward's thumbnail and display name from a
 * GalleryRewardContentModel. Both values are pushed into the controls at start when a model is
 * present, on every data-context change, and when a property-change event names Thumbnail or
 * DisplayName. The thumbnail model becomes the DataContext of a nested content control, which
 * renders it.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(GalleryRewardContentModel))]
    public class GalleryRewardContent : CommonView
    {
        [SerializeField] WelneLio.UI.Controls.ContentControl _thumbnailControl = default;
        [SerializeField] Text _nameText = default;

        public GalleryRewardContentModel ViewModel => DataContext as GalleryRewardContentModel;

        private void SetThumbnail(BrateVo.DotRike.Common.Thumbnail.ItemThumbnailContentModel value)
        {
            _thumbnailControl.DataContext = value;
        }

        private void SetDisplayName(string value)
        {
            _nameText.text = value;
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                // Property names are matched as plain strings, so each case must equal the model's
                // property name exactly. Any other name is ignored.
                switch (value.EventArgs.PropertyName)
                {
                    case "Thumbnail":
                        SetThumbnail(ViewModel?.Thumbnail);
                        break;
                    case "DisplayName":
                        SetDisplayName(ViewModel?.DisplayName);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
    }
}
