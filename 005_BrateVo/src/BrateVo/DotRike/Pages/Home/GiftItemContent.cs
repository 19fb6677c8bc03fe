/*
 * Displays one gift entry. GiftItemContentModel turns a RewardItem into a thumbnail model and a
 * display name, and GiftItemContent pushes those into a child ContentControl and a Text. The view
 * applies the model when it starts and again on each data context change. A null context is
 * ignored, so the previous thumbnail and name stay on screen.
 */
using System;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
    // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
    [DataContextType(typeof(GiftItemContentModel))]
    internal class GiftItemContent : CommonView, IDataContextType
    {
        [SerializeField] private ContentControl _thumbnailControl;
        [SerializeField] private Text _nameText;

        Type IDataContextType.DataContextType { get { return typeof(GiftItemContentModel); } }

        public new GiftItemContentModel ViewModel { get { return (GiftItemContentModel)DataContext; } }

        /// <summary>
        /// The thumbnail model becomes the child control's data context, so that control does its
        /// own rendering.
        /// </summary>
        void SetThumbnail(ItemThumbnailContentModel value) { _thumbnailControl.DataContext = value; }

        void SetDisplayName(string value) { _nameText.text = value; }

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
            });

            if (ViewModel != null)
            {
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
            }
        }

        protected sealed override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
    }

    public class GiftItemContentModel
    {
        public ItemThumbnailContentModel Thumbnail { get; private set; }
        public string DisplayName { get; private set; }

        public GiftItemContentModel(RewardItem reward)
        {
            var itemMaster = reward.ItemMaster;
            Thumbnail = new ItemThumbnailContentModel(itemMaster.Type, itemMaster.ImageId, false, false);
            // The name comes from the item master, which is given the reward's Value as its
            // argument.
            DisplayName = itemMaster.GetDisplayName(reward.Value);
        }
    }
}
