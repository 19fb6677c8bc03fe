using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Dependency;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The player's money and things: gold, medals, the bag (whose equipped items are those of
	/// EquippedItemIds), the storehouse and the headgear each character wears. Every change is
	/// written to the saved game at once.
	/// </summary>
	public class ItemModel
	{
		readonly GameModel _game;
		readonly Subject<Null> _moneyChanged = new Subject<Null>();
		readonly DictionaryInventory<Item> _baggage = new DictionaryInventory<Item>(false);
		readonly DictionaryInventory<Item> _storehouse = new DictionaryInventory<Item>(false);
		readonly DictionaryInventory<EquippedHeadgear> _headgears = new DictionaryInventory<EquippedHeadgear>(false);

		public ItemModel(GameModel game)
		{
			_game = game;
			var changed = _moneyChanged.Merge(game.SyncResultLoaded);
			Gold = new SimpleItemHolder<int>(() => Sync?.Gold ?? 0, changed);
			Medal = new SimpleItemHolder<int>(() => Sync?.Medal ?? 0, changed);
			game.SyncResultLoaded.Subscribe(_ =>
			{
				_baggage.Reset(Sync?.BaggageItems ?? new Item[0]);
				_storehouse.Reset(Sync?.StorehouseItems ?? new Item[0]);
				_headgears.Reset(Sync?.EquippedHeadgears ?? new EquippedHeadgear[0]);
			});
		}

		SyncResult Sync => _game.SyncResult;
		MasterRepository Masters => _game.Masters;

		public INotifyItemChangedItem<int> Gold { get; }
		public INotifyItemChangedItem<int> Medal { get; }
		public INotifyItemChangedInventory<Item> BaggageItems => _baggage;
		public INotifyItemChangedInventory<Item> StorehouseItems => _storehouse;
		public INotifyItemChangedInventory<EquippedHeadgear> EquippedHeadgears => _headgears;

		public int[] EquippedItemIds => Sync.EquippedItemIds.Values();

		public Item EquippedWeapon => GetEquippedItem(ItemCategoryType.Weapon);
		public Item EquippedShield => GetEquippedItem(ItemCategoryType.Shield);

		/// <summary>
		/// The bag holds as many items as the character can carry.
		/// </summary>
		public int GetBaggageCapacity(int characterMasterId)
		{
			return Masters.GetCharacter(characterMasterId)?.ItemMaxCount ?? 0;
		}

		/// <summary>
		/// The default capacity, grown by each storehouse extension bought.
		/// </summary>
		public int StorehouseCapacity
		{
			get
			{
				var setting = Masters.StorehouseSettingMaster;
				if (setting == null) return 0;
				return setting.DefaultStorehouseCapacity + setting.ExtendStorehouseCapacity * Sync.PurchasedExtendStorehouseCapacityProductMasterIds.Values().Length;
			}
		}

		/// <summary>
		/// The first storehouse extension of the setting not bought yet; null once all are bought.
		/// </summary>
		public ProductMaster NextExtendStorehouseCapacityProductMaster
		{
			get
			{
				var setting = Masters.StorehouseSettingMaster;
				if (setting?.ExtendStorehouseCapacityProductMasterIds == null) return null;
				return setting.ExtendStorehouseCapacityProductMaster.FirstOrDefault(x => x != null && !Sync.PurchasedExtendStorehouseCapacityProductMasterIds.Has(x.Id));
			}
		}

		public bool IsBaggageFull(int characterMasterId) => _baggage.Items.Count() >= GetBaggageCapacity(characterMasterId);

		public bool IsStorehouseFull => _storehouse.Items.Count() >= StorehouseCapacity;

		#region gold and medals

		public void AddGold(int value)
		{
			Sync.Gold += value;
			SaveMoney();
		}

		/// <summary>
		/// Pays gold; refused (false, nothing paid) when the player has less.
		/// </summary>
		public bool SpendGold(int value)
		{
			if (Sync.Gold < value) return false;
			Sync.Gold -= value;
			SaveMoney();
			return true;
		}

		/// <summary>
		/// Adds medals up to the shop's upper limit of medals held.
		/// </summary>
		public void AddMedal(int value)
		{
			var limit = Masters.ShopSettingMaster?.TotalMedalUpperLimit ?? int.MaxValue;
			Sync.Medal = Math.Min(Medal.Item + value, Math.Max(limit, Medal.Item));
			SaveMoney();
		}

		public bool SpendMedal(int value)
		{
			if (Medal.Item < value) return false;
			Sync.Medal = Medal.Item - value;
			SaveMoney();
			return true;
		}

		void SaveMoney()
		{
			_game.SaveSyncResult();
			_moneyChanged.OnNext(null);
		}

		#endregion

		#region bag and storehouse

		/// <summary>
		/// The highest id the bag and the storehouse hold (0 when both are empty).
		/// </summary>
		public int LastItemId => _baggage.Items.Concat(_storehouse.Items).Select(x => x.Id).DefaultIfEmpty(0).Max();

		/// <summary>
		/// A new item (with a fresh id) of a master, with its value and bonus ability.
		/// </summary>
		public Item CreateItem(int itemMasterId, int value = 0, BonusAbility bonusAbility = null)
		{
			var item = new Item(LastItemId + 1, itemMasterId, value, bonusAbility);
			item.SetRepository(Masters);
			return item;
		}

		/// <summary>
		/// Puts an item in the bag; refused when the character's bag is full.
		/// </summary>
		public bool AddToBaggage(Item item, int characterMasterId)
		{
			if (IsBaggageFull(characterMasterId)) return false;
			_baggage.Add(item);
			SaveItems();
			return true;
		}

		/// <summary>
		/// Puts an item in the storehouse; refused when it is full, unless overflow is allowed
		/// (gifts and rewards are never lost).
		/// </summary>
		public bool AddToStorehouse(Item item, bool allowOverflow = false)
		{
			if (!allowOverflow && IsStorehouseFull) return false;
			_storehouse.Add(item);
			SaveItems();
			return true;
		}

		/// <summary>
		/// Receives a reward: gold goes to the purse, tickets to the expedition tickets, headgear
		/// to the headgear acquired, anything else to the storehouse. Gives the item stored, if any.
		/// </summary>
		public Item Receive(RewardItem reward)
		{
			var master = Masters.GetItem(reward.ItemMasterId);
			switch (master?.Type)
			{
				case ItemCategoryType.Gold:
					AddGold(reward.Value);
					return null;
				case ItemCategoryType.ExpeditionTicket:
					_game.ExpeditionModel.AddTicket(Math.Max(1, reward.Value));
					return null;
				case ItemCategoryType.Headgear:
					AcquireHeadgear(reward.ItemMasterId);
					return null;
			}
			var item = CreateItem(reward.ItemMasterId, reward.Value);
			AddToStorehouse(item, true);
			return item;
		}

		/// <summary>
		/// Moves items from the bag to the storehouse (taking them off); refused, moving nothing,
		/// when an id is not in the bag or the storehouse has too little room.
		/// </summary>
		public bool MoveToStorehouse(int[] itemIds)
		{
			var items = itemIds.Select(x => _baggage.GetItem(x.ToIdentity())).ToArray();
			if (items.Any(x => x == null) || _storehouse.Items.Count() + items.Length > StorehouseCapacity) return false;
			foreach (var item in items)
			{
				_baggage.Remove(item);
				_storehouse.Add(item);
				Sync.EquippedItemIds = Sync.EquippedItemIds.Without(item.Id);
			}
			SaveItems();
			return true;
		}

		/// <summary>
		/// Moves items from the storehouse to the character's bag; refused, moving nothing, when
		/// an id is not in the storehouse or the bag has too little room.
		/// </summary>
		public bool MoveToBaggage(int[] itemIds, int characterMasterId)
		{
			var items = itemIds.Select(x => _storehouse.GetItem(x.ToIdentity())).ToArray();
			if (items.Any(x => x == null) || _baggage.Items.Count() + items.Length > GetBaggageCapacity(characterMasterId)) return false;
			foreach (var item in items)
			{
				_storehouse.Remove(item);
				_baggage.Add(item);
			}
			SaveItems();
			return true;
		}

		/// <summary>
		/// Throws items away, from the bag or the storehouse.
		/// </summary>
		public void Remove(int[] itemIds)
		{
			foreach (var id in itemIds)
			{
				_baggage.Remove(id.ToIdentity());
				_storehouse.Remove(id.ToIdentity());
				Sync.EquippedItemIds = Sync.EquippedItemIds.Without(id);
			}
			SaveItems();
		}

		/// <summary>
		/// Replaces the bag and what is equipped, as a dungeon run hands them back.
		/// </summary>
		public void ResetBaggage(IEnumerable<Item> items, IEnumerable<int> equippedItemIds)
		{
			var array = items.ToArray();
			array.SetRepository<Item, MasterRepository>(Masters);
			_baggage.Reset(array);
			Sync.EquippedItemIds = equippedItemIds.Where(x => array.Any(y => y.Id == x)).Select(x => new Id(x)).ToArray();
			SaveItems();
		}

		/// <summary>
		/// The gold an item sells for: the price the gold shop asks for its kind (the lowest, when
		/// several entries sell it); 0, it cannot be sold, when the shop does not sell it.
		/// </summary>
		public int GetSellingPrice(Item item)
		{
			return Masters.Shops.OfType<ShopMasterGold>().Where(x => x.Item?.ItemMasterId == item.ItemMasterId)
				.Select(x => x.SellingPrice).DefaultIfEmpty(0).Min();
		}

		/// <summary>
		/// Puts the bag or the storehouse in the order of ItemComparer (equipped items first).
		/// </summary>
		public void SortItems(ItemStorageType type)
		{
			var inventory = type == ItemStorageType.Baggage ? _baggage : _storehouse;
			inventory.Reset(inventory.Items.OrderBy(x => x, new ItemComparer(EquippedItemIds)).ToArray());
			SaveItems();
		}

		public bool IsEquipped(Item item) => Sync.EquippedItemIds.Has(item.Id);

		/// <summary>
		/// Equips an item of the bag in place of the equipped one of its category; refused for
		/// items outside the bag or of a category that is not worn.
		/// </summary>
		public bool Equip(int itemId)
		{
			var item = _baggage.GetItem(itemId.ToIdentity());
			if (item == null || !item.ItemMaster.Type.CanEquip()) return false;
			var current = GetEquippedItem(item.ItemMaster.Type);
			var ids = current == null ? Sync.EquippedItemIds : Sync.EquippedItemIds.Without(current.Id);
			Sync.EquippedItemIds = ids.With(itemId);
			SaveItems();
			return true;
		}

		public void Unequip(int itemId)
		{
			Sync.EquippedItemIds = Sync.EquippedItemIds.Without(itemId);
			SaveItems();
		}

		Item GetEquippedItem(ItemCategoryType type)
		{
			return _baggage.Items.FirstOrDefault(x => IsEquipped(x) && x.ItemMaster.Type == type);
		}

		void SaveItems()
		{
			Sync.BaggageItems = _baggage.Items.ToArray();
			Sync.StorehouseItems = _storehouse.Items.ToArray();
			_game.SaveSyncResult();
		}

		#endregion

		#region headgear

		/// <summary>
		/// The headgear the character can wear and the player has acquired.
		/// </summary>
		public IEnumerable<ItemMaster> GetHeadgearItems(int characterMasterId)
		{
			var character = Masters.GetCharacter(characterMasterId);
			if (character?.HeadgearItemIds == null) return Enumerable.Empty<ItemMaster>();
			return character.HeadgearItemMasters.Where(x => x != null && Sync.AcquiredItemIds.Has(x.Id));
		}

		public IEnumerable<ItemMaster> GetHeadgearItemsForAllCharacters()
		{
			return Masters.Characters.SelectMany(x => GetHeadgearItems(x.Id)).Distinct();
		}

		public bool IsAcquiredHeadgear(int itemMasterId) => Sync.AcquiredItemIds.Has(itemMasterId);

		public void AcquireHeadgear(int itemMasterId)
		{
			Sync.AcquiredItemIds = Sync.AcquiredItemIds.With(itemMasterId);
			_game.SaveSyncResult();
		}

		/// <summary>
		/// Puts a headgear on the character, or takes it off (null); a headgear the character
		/// cannot wear or the player has not acquired is refused.
		/// </summary>
		public bool EquipHeadgear(int characterMasterId, int? itemMasterId)
		{
			if (itemMasterId == null)
			{
				_headgears.Remove(characterMasterId.ToIdentity());
			}
			else
			{
				if (!GetHeadgearItems(characterMasterId).Any(x => x.Id == itemMasterId.Value)) return false;
				var headgear = new EquippedHeadgear(characterMasterId, itemMasterId.Value);
				if (_headgears.GetItem(characterMasterId.ToIdentity()) == null) _headgears.Add(headgear);
				else _headgears.Update(headgear);
			}
			Sync.EquippedHeadgears = _headgears.Items.ToArray();
			_game.SaveSyncResult();
			return true;
		}

		/// <summary>
		/// The headgear the character wears; null when none.
		/// </summary>
		public ItemMaster GetEquippedHeadgear(int characterMasterId)
		{
			var headgear = _headgears.GetItem(characterMasterId.ToIdentity());
			return headgear == null ? null : Masters.GetItem(headgear.ItemMasterId);
		}

		/// <summary>
		/// The character an item belongs to (the one that wears it as headgear).
		/// </summary>
		public bool TryGetCharacterMaster(int itemMasterId, out CharacterMaster characterMaster)
		{
			characterMaster = Masters.Characters.FirstOrDefault(x => x.HeadgearItemIds != null && x.HeadgearItemIds.Contains(itemMasterId));
			return characterMaster != null;
		}

		#endregion
	}
}
