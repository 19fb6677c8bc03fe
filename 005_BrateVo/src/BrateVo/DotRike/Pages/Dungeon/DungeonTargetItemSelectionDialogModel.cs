/*
 * Builds the title, description and rows of a dialog that picks one item for an operation. Every
 * constructor ends up in the one taking an equipped check. That constructor sets the generic
 * title, the swap texts when a check is given, and one row per item. The other two constructors
 * then set the mode and overwrite the texts for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// Lists the items a choice may fall on: the target of an item operation mode, an item to
    /// identify, or, with the equipped check, a bag item to exchange for the one underfoot.
    /// </summary>
    public class DungeonTargetItemSelectionDialogModel : BindableBase
    {
        /// <summary>
        /// The chained constructor runs first, so its generic title stays unless the mode sets its
        /// own; rows are never marked equipped here.
        /// </summary>
        public DungeonTargetItemSelectionDialogModel(DungeonItemOperationMode mode, IEnumerable<DungeonItem> items)
            : this(items, null)
        {
            Mode = mode;
            // Modes not listed, such as Normal, keep a null Description and the generic title; the
            // four cases after IdentifyItem replace only the Description.
            switch (mode)
            {
                case DungeonItemOperationMode.IdentifyItem:
                    SetTexts(TermDefinition.DungeonItemIdentificationDialog.Title, TermDefinition.DungeonItemIdentificationDialog.Description);
                    break;
                case DungeonItemOperationMode.RedrawBonusAbility:
                    Description = TermDefinition.DungeonTargetItemSelectionDialog.RedrawBonusAbility;
                    break;
                case DungeonItemOperationMode.IncreaseUsageCountForWand:
                    Description = TermDefinition.DungeonTargetItemSelectionDialog.IncreaseUsageCountForWand;
                    break;
                case DungeonItemOperationMode.RemoveCurse:
                    Description = TermDefinition.DungeonTargetItemSelectionDialog.RemoveCurse;
                    break;
                case DungeonItemOperationMode.RepairEquipment:
                    Description = TermDefinition.DungeonTargetItemSelectionDialog.RepairEquipment;
                    break;
            }
        }

        /// <summary>
        /// The items to identify.
        /// </summary>
        public DungeonTargetItemSelectionDialogModel(IEnumerable<DungeonItem> items)
            : this(items, null)
        {
            // Same result as the mode constructor given IdentifyItem.
            Mode = DungeonItemOperationMode.IdentifyItem;
            SetTexts(TermDefinition.DungeonItemIdentificationDialog.Title, TermDefinition.DungeonItemIdentificationDialog.Description);
        }

        /// <summary>
        /// The bag items to exchange for the item underfoot; isEquipped marks the rows.
        /// </summary>
        public DungeonTargetItemSelectionDialogModel(IEnumerable<DungeonItem> items, Func<DungeonItem, bool> isEquipped)
        {
            // Mode is not set on this path, so a direct call keeps the enum's default value.
            Title = TermDefinition.DungeonTargetItemSelectionDialog.Title;
            if (isEquipped != null)
                SetTexts(TermDefinition.DungeonItemSwapDialog.Title, TermDefinition.DungeonItemSwapDialog.Description);
            // With no check every row reads unequipped, and the null test keeps the check from
            // being called.
            ContentModels = items.Select(x => new DungeonItemSelectionContentModel(x, isEquipped != null && isEquipped(x))).ToArray();
        }

        public DungeonItemOperationMode Mode { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public DungeonItemSelectionContentModel[] ContentModels { get; private set; }

        void SetTexts(string title, string description)
        {
            Title = title;
            Description = description;
        }
    }
}
