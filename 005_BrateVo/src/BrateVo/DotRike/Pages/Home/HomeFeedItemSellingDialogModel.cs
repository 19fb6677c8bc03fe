/*
 * The view model for the selling dialog, whose ContentModels property raises change notifications.
 * Its value is stored in a private NotifyRecord struct field. The setter passes a ref to that
 * field, together with cached event args, to SetProperty. The constructor makes one row per item
 * and assigns the array through that same setter.
 */
using System.Collections.Generic;
using System.Linq;
using WelneLio;

namespace BrateVo.DotRike.Pages.Home
{
    public class HomeFeedItemSellingDialogModel : GeneratedCommon.Data.BindableBase
    {
        HomeFeedItemSellingDialogModel.NotifyRecord _value;
        public HomeFeedItemSellingDialogModel(IEnumerable<Item> items)
        {
            ContentModels = items.Select(x =>
            {
                return new HomeFeedItemSellingContentModel(x);
            }).ToArray();
        }
        public HomeFeedItemSellingContentModel[] ContentModels
        {
            get
            {
                return _value.ContentModels;
            }

            set
            {
                SetProperty(ref _value.ContentModels, value, ContentModelsProperty);
            }
        }
        /// <summary>
        /// Static and readonly, so one args instance is reused for every ContentModels
        /// notification.
        /// </summary>
        private static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty
            = new System.ComponentModel.PropertyChangedEventArgs("ContentModels");

        private struct NotifyRecord
        {
            public HomeFeedItemSellingContentModel[] ContentModels;
        }
    }
}
