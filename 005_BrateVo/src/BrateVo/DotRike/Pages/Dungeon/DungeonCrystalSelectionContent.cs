/*
 * Shows one crystal as a clickable list entry, with its thumbnail, name and description taken from
 * a DungeonCrystalSelectionContentModel set as the data context. At start it subscribes to
 * data-context changes and to the model's property-change notices. It also binds at once if a
 * model is already present, so the view fills in whichever way the model arrives. The displayed
 * item is kept in Result, which the item selection dialog reads through IViewResult to learn which
 * entry was picked.
 */
using System;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonCrystalSelectionContentModel))]
    public class DungeonCrystalSelectionContent : CommonButton, IDataContextType, IViewResult<DungeonItem>
    {
        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private Text _itemNameText;

        [SerializeField]
        private Text _itemDescriptionText;

        private void OnStart()
        {
            // ViewModel 変更イベントからビューの更新
            DataContextChanged.Subscribe(_ =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetItemName(ViewModel?.ItemName);
            });

            // ViewModel 値変更イベントからビューの更新
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                switch (x.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Item):
                        break;
                    case "ItemType":
                        break;
                    case "FontColor":
                        break;
                    case nameof(ViewModel.ItemName):
                        SetItemName(ViewModel?.ItemName);
                        break;
                }
            });

            // Binds a model that was already set before start, so the view does not wait for the
            // next context change.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItemName(ViewModel?.ItemName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        /// <summary>
        /// A data context of another type throws InvalidCastException here; a null context gives
        /// null, which the handlers above check for.
        /// </summary>
        public DungeonCrystalSelectionContentModel ViewModel => (DungeonCrystalSelectionContentModel)DataContext;

        System.Type IDataContextType.DataContextType => typeof(DungeonCrystalSelectionContentModel);
        
        /// <summary>
        /// このオブジェクトが表示しているのがどのアイテムかを記録しているプロパティです。
        /// </summary>
        public DungeonItem Result { get; private set; }

        /// <summary>
        /// Records the item as Result and fills name, thumbnail and description from it. The
        /// thumbnail model gets false as its second argument, where the item entry passes
        /// IsEquipped.
        /// </summary>
        private void SetBindingThis(DungeonCrystalSelectionContentModel value)
        {
            Result = value.Item;
            _itemNameText.text = value.Item.GetDungeonItemName();
            _thumbnailControl.DataContext = new Common.Thumbnail.ItemThumbnailContentModel(value.Item, false);
            _itemDescriptionText.text = value.Item.Desc;
        }

        private void SetItemName(string value)
        {
            _itemNameText.text = value;
        }
    }
}
