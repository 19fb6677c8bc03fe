/*
 * Shows an item's thumbnail image plus three badge icons (equipped, unidentified, cursed) taken
 * from an ItemThumbnailContentModel. When the view starts, OnStart subscribes to two streams. A
 * data-context change redraws the image and all three badges. A property-change event toggles just
 * the one badge whose property name it matches. A model that is already present at start is
 * applied immediately, so the view does not wait for the first event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Common.Thumbnail;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Common.Thumbnail
{
    [DataContextType(typeof(ItemThumbnailContentModel))]
    public class ItemThumbnailContent : CommonView, IDataContextType
    {
        #region private field

        [SerializeField]
        protected Image _thumbnailImage;    // サムネイル画像

        [SerializeField]
        protected Image _equipedIconImage;  // 装備中アイコン画像

        [SerializeField]
        protected Image _unidentifiedIconImage;  // 鑑定前アイコン画像

        [SerializeField]
        protected Image _cursedIconImage;   // 呪いアイコン画像

        #endregion


        #region ctor, Type, ViewModel

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ItemThumbnailContent()
        {
        }

        /// <summary>
        /// Returns the same model type as the DataContextType attribute on the class, so both ways
        /// of asking for the view's model type agree.
        /// </summary>
        Type IDataContextType.DataContextType { get { return typeof(ItemThumbnailContentModel); } }

        public ItemThumbnailContentModel ViewModel
        {
            // This is a direct cast. A null DataContext yields null, which every caller here
            // checks for, and a DataContext of any other type throws InvalidCastException.
            get { return (ItemThumbnailContentModel)DataContext; }
        }

        #endregion

        #region Start, Dispose

        private void OnStart()
        {
            // When the context becomes null the handler returns early, so the thumbnail and badges
            // keep whatever they last showed.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;

                SetBindingThis(ViewModel);
                SetIsEquipped(ViewModel == null ? false : ViewModel.IsEquipped);
                SetIsCursed(ViewModel == null ? false : ViewModel.IsCursed);
                SetIsUnidentified(ViewModel == null ? false : ViewModel.IsUnidentified);
            });

            // Matches on the raw property-name string, so these case labels must equal the model's
            // property names exactly. For each badge property, only that badge is refreshed.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ItemType":
                        {
                        }
                        break;
                    case "ImageId":
                        {
                        }
                        break;
                    case "IsEquipped":
                        {
                            SetIsEquipped(ViewModel == null ? false : ViewModel.IsEquipped);
                        }
                        break;
                    case "IsCursed":
                        {
                            SetIsCursed(ViewModel == null ? false : ViewModel.IsCursed);
                        }
                        break;
                    case "IsUnidentified":
                        {
                            SetIsUnidentified(ViewModel == null ? false : ViewModel.IsUnidentified);
                        }
                        break;
                }
            });


            // Applies a model that was already assigned before StartInternal ran.
            if (ViewModel != null)
            {
                // データコンテキスト変更時の処理
                SetBindingThis(ViewModel);
                SetIsEquipped(ViewModel == null ? false : ViewModel.IsEquipped);
                SetIsCursed(ViewModel == null ? false : ViewModel.IsCursed);
                SetIsUnidentified(ViewModel == null ? false : ViewModel.IsUnidentified);
            }
        }

        /// <summary>
        /// base.StartInternal runs before the subscriptions are made in OnStart.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        #endregion

        #region action

        /// <summary>
        /// データバインディング
        /// </summary>
        private void SetBindingThis(ItemThumbnailContentModel value)
        {
            // The icon is chosen from the pair of category type and image id.
            _thumbnailImage.SetItemIcon(value.ItemType, value.ImageId);
        }

        /// <summary>
        /// 装備中を示すアイコンの表示・非表示を設定します。
        /// </summary>
        /// <param name="value">
        /// true : 表示する
        /// false : 表示しない
        /// </param>
        private void SetIsEquipped(bool value)
        {
            // Each badge is shown or hidden by toggling its whole GameObject, not just the Image
            // component.
            _equipedIconImage.gameObject.SetActive(value);
        }

        /// <summary>
        /// 未鑑定を示すアイコンの表示・非表示を設定する　
        /// </summary>
        /// <param name="value">
        /// true : 表示する　
        /// false : 表示しない
        /// </param>
        private void SetIsUnidentified(bool value)
        {
            _unidentifiedIconImage.gameObject.SetActive(value);
        }

        /// <summary>
        /// 呪われたアイコンの表示・非表示を設定します
        /// </summary>
        /// <param name="value">
        /// true : 表示する
        /// false : 表示しない
        /// </param>
        private void SetIsCursed(bool value)
        {
            _cursedIconImage.gameObject.SetActive(value);
        }

        #endregion
    }
}
