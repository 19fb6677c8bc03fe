using System;
using System.Collections.Generic;
using GeneratedCommon.Data;
using InGame;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// What can be done with one item: in the normal mode use (labelled by the item's kind),
    /// throw, put or exchange for a bag item or pick up for the item underfoot, and identify;
    /// in another mode only the mode's own operation.
    /// </summary>
    public class DungeonItemOperationDialogModel : BindableBase
    {
        readonly Func<FieldItemContentModel> _getFootItem;

        public DungeonItemOperationDialogModel(DungeonItemOperationMode mode, Player player, DungeonItem item)
        {
            Mode = mode;
            Player = player;
            Item = item;
            IsPutting = true;
        }

        /// <summary>
        /// isPutting is true for an item of the bag, false for the item underfoot.
        /// </summary>
        public DungeonItemOperationDialogModel(Player player, DungeonItem item, bool isPutting, Func<FieldItemContentModel> getFootItem)
            : this(DungeonItemOperationMode.Normal, player, item)
        {
            IsPutting = isPutting;
            _getFootItem = getFootItem;
        }

        public DungeonItemOperationMode Mode { get; private set; }

        public Player Player { get; private set; }

        public DungeonItem Item { get; private set; }

        public bool IsPutting { get; private set; }

        public bool IsEquipped => Player.IsEquipItem(Item);

        public string ItemName => Item.GetDungeonItemName();

        public string Description => Item.Desc;

        public ItemThumbnailContentModel Thumbnail => new ItemThumbnailContentModel(Item, IsEquipped);

        /// <summary>
        /// The operations offered, in button order; closing is always possible besides.
        /// </summary>
        public ItemActionType[] Actions
        {
            get
            {
                var actions = new List<ItemActionType>();
                if (Mode != DungeonItemOperationMode.Normal)
                {
                    actions.Add(ItemActionType.Use);
                    return actions.ToArray();
                }
                // Equipment is put on or taken off from the bag only.
                if (IsPutting || !Item.Type.CanEquip())
                    actions.Add(ItemActionType.Use);
                actions.Add(ItemActionType.Throw);
                if (!IsPutting)
                    actions.Add(ItemActionType.Take);
                else
                    actions.Add(_getFootItem != null && _getFootItem() != null ? ItemActionType.Exchange : ItemActionType.Put);
                if (Item.IsUnidentified && IdentifyItemCount > 0)
                    actions.Add(ItemActionType.Identify);
                return actions.ToArray();
            }
        }

        /// <summary>
        /// Scrolls of identification in the bag.
        /// </summary>
        public int IdentifyItemCount => Player.CountItem(SkillType.IdentifyItem);

        public string GetLabel(ItemActionType action)
        {
            switch (action)
            {
                case ItemActionType.Use: return GetUseLabel();
                case ItemActionType.Throw: return TermDefinition.Common.Throw;
                case ItemActionType.Put: return TermDefinition.Common.Put;
                case ItemActionType.Take: return TermDefinition.Common.PickUp;
                case ItemActionType.Exchange: return TermDefinition.DungeonItemOperationDialog.Exchange;
                case ItemActionType.Identify: return string.Format(TermDefinition.DungeonItemOperationDialog.Identify, IdentifyItemCount);
                default: return TermDefinition.Common.Close;
            }
        }

        string GetUseLabel()
        {
            switch (Mode)
            {
                case DungeonItemOperationMode.Normal: break;
                case DungeonItemOperationMode.RedrawBonusAbility: return TermDefinition.DungeonItemOperationDialog.RedrawBonusAbility;
                default: return TermDefinition.Common.Decide;
            }
            // Gear (arrows too) is put on or taken off.
            if (Item.Type.CanEquip())
                return IsEquipped ? TermDefinition.Common.RemoveEquipment : TermDefinition.Common.Equipment;
            switch (Item.Type)
            {
                case ItemCategoryType.Food: return TermDefinition.Common.Food;
                case ItemCategoryType.Potion: return TermDefinition.Common.Drink;
                case ItemCategoryType.Magic: return TermDefinition.Common.Magic;
                case ItemCategoryType.Wand: return TermDefinition.Common.Wand;
                default: return TermDefinition.Common.Use;
            }
        }
    }
}
