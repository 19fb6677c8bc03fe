/*
 * Holds the data for the replay dialog: the player, the item that was used or picked up, and the
 * item that lay underfoot. UseCrystal picks between the crystal and item lists. A list entry is
 * flagged as selected when its Id matches the used item's Id. CreateFootContentModelOrNull decides
 * from the two items whether an underfoot entry is shown.
 */
using System.Collections.Generic;
using System.Linq;
using InGame;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonItemSelectionReplayDialogModel : DisposeOnDetachingBindableBase
    {
        private Player _player;
        private DungeonItem _footItem;
        private DungeonItem _useItem;

        public DungeonItemSelectionReplayDialogModel(Player player, DungeonItem footItem) : this(player, null, footItem)
        {
        }

        public DungeonItemSelectionReplayDialogModel(Player player, DungeonItem useItem, DungeonItem footItem)
        {
            _player = player;
            _useItem = useItem;
            _footItem = footItem;
        }

        /// <summary>
        /// False when no item was used; otherwise true only for an item whose master type is
        /// Crystal.
        /// </summary>
        public bool UseCrystal => _useItem == null ? false : _useItem.Master.Type == ItemCategoryType.Crystal;

        private bool IsSelectedItem(DungeonItem item)
        {
            return _useItem != null && item.Id == _useItem.Id;
        }

        public IEnumerable<DungeonItemSelectionContentModel> CreateDungeonItemSelectionContentModels()
        {
            var items = UseCrystal ? _player.Crystals : _player.Items;
            foreach (var item in items.ToArray()) // ToArray で現時点の配列を固定しておく
            {
                var isEquipped = _player.IsEquipItem(item);
                yield return new DungeonItemSelectionContentModel(item, isEquipped, IsSelectedItem(item));
            }
        }

        public DungeonItemSelectionContentModel CreateFootContentModelOrNull()
        {
            // Cases in order: nothing underfoot gives null, and a used item of the same crystal
            // kind as the underfoot item gives an entry. That entry is selected only when the two
            // compare equal with ==, not by Id as in the list. No used item gives an unselected
            // entry, and a kind mismatch gives null.
            if (_footItem == null)
            {
                // もともと足下にアイテムがなかった場合は、足下を表示しない
                return null;
            }
            else if (_useItem != null && UseCrystal == _footItem.IsCrystal)
            {
                // アイテムを拾った場合
                return new DungeonItemSelectionContentModel(_footItem, false, _useItem == _footItem);
            }
            else if (_useItem == null)
            {
                // ダミーのアイテムの足下を拾った場合
                return new DungeonItemSelectionContentModel(_footItem, false, false);
            }

            // アイテム を もってる時に クリスタ を拾った場合
            // クリスタ を もってる時に アイテム を拾った場合
            return null;
        }
    }
}
