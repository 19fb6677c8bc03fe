/*
 * Builds the data for the shop purchase dialog from one shop master and one character master. The
 * constructor decides the preview: skin, costume and scene items get a character render model, and
 * any other item type gets a thumbnail instead. Name, description and ability text are read from
 * the master on each access. Gold, Medal and CanEquip query the item and shop models live, so they
 * reflect the values at the moment the dialog reads them.
 */
using System;
using System.Text;
using GeneratedCommon.Data;
using WelneLio;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    public class ShopPurchaseDialogModel : BindableBase
    {
        private readonly ItemModel _itemModel;
        private readonly ShopModel _shopModel;
        private readonly int _characterMasterId;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShopPurchaseDialogModel(MasterRepository masters, ItemModel itemModel, ShopModel shopModel, int shopMasterId, int characterMasterId)
        {
            this._itemModel = itemModel;
            this._shopModel = shopModel;
            this._characterMasterId = characterMasterId;

            // Master is looked up first because every later branch reads its item master.
            this.Master = masters.GetShop(shopMasterId);
            var itemMaster = this.Master.Item.ItemMaster;
            // This character supplies the image for skin and costume previews; scene items use the
            // character that ItemModel links to the item instead.
            var chara = masters.GetCharacter(this._characterMasterId);
            var state = RenderCharacterViewModel.InitialRenderCharacterState.None;
            switch (itemMaster.Type)
            {
                case ItemCategoryType.Skin:
                    this.RenderCharacter = new RenderCharacterViewModel(chara.ImageId, itemMaster, null, null, state);
                    break;
                case ItemCategoryType.Costume:
                    this.RenderCharacter = new RenderCharacterViewModel(chara.ImageId, null, itemMaster, null, state);
                    break;
                case ItemCategoryType.Scene:
                    // When no character is linked to the scene item, RenderCharacter stays null
                    // and no thumbnail is set either.
                    if (itemModel.TryGetCharacterMaster(itemMaster.Id, out var targetCharacterMaster))
                    {
                        this.RenderCharacter = new RenderCharacterViewModel(targetCharacterMaster.ImageId, null, null,
                            itemMaster, state);
                    }
                    break;
                default:
                    // Only this branch sets Thumbnail, so it stays null for the three preview
                    // types.
                    this.Thumbnail = new ItemThumbnailContentModel(itemMaster.Type, itemMaster.ImageId, false);
                    break;
            }
        }

        public ShopMaster Master { get; private set; }
        
        public string Name
        {
            get { return this.Master.DisplayName; }
        }

        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public string Description
        {
            get { return this.Master.Item.ItemMaster.Description; }
        }
        
        /// <summary>
        /// Joins the non-empty ability texts one per line and trims the trailing newline. Example:
        /// abilities giving "A", "" and "B" produce "A" and "B" on two lines. A null or empty list
        /// gives an empty string, which hides the dialog's ability group.
        /// </summary>
        public string AbilityValueText
        {
            get
            {
                var stringBuilder = new StringBuilder();
                foreach (var ability in this.Master.Item.ItemMaster.Abilities.EmptyIfNull())
                {
                    var text = ability.GetAbilityText();
                    if (!string.IsNullOrEmpty(text))
                    {
                        stringBuilder.AppendLine(text);
                    }
                }
                return stringBuilder.ToString().TrimEnd('\n');
            }
        }

        /// <summary>
        /// This is read from the item model on every access rather than cached in the model.
        /// </summary>
        public int Gold
        {
            get { return this._itemModel.Gold.Item; }
        }

        public int Medal
        {
            get { return this._itemModel.Medal.Item; }
        }

        public RenderCharacterViewModel RenderCharacter { get; private set; }

        /// <summary>
        /// The check is delegated to the shop model; the dialog calls it only on the charge path,
        /// before opening the purchase dialog.
        /// </summary>
        public bool CanEquip()
        {
            return this._shopModel.CanEquipShopItem(this.Master);
        }
    }
}
