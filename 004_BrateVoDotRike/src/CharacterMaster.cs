/*
 * Holds one character's master data (stats, display text, unlock condition, abilities and headgear
 * item IDs) and exposes it to the serialization layer by integer field index. The static
 * constructor registers the field layout with TypeRepository, and those indices must match the
 * switch cases in Get, Set, GetNumber and SetNumber. Integer fields can be read and written both
 * as boxed objects and as Number values; the other fields only as objects. SetRepository must run
 * before HeadgearItemMasters is read, because that property and the nested Actor and
 * UnlockCondition resolve IDs through the stored MasterRepository.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	#region Classes

	public class CharacterMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		#region Fields

		/// <summary>
		/// Assigned only by SetRepository and null until then; HeadgearItemMasters reads it through
		/// the private MasterRepository property, so reading that property earlier throws. Because
		/// Select is lazy, each enumeration calls GetItem again, and a null HeadgearItemIds also
		/// throws.
		/// </summary>
		protected MasterRepository _masters;

		#endregion

		#region Methods

		/// <summary>
		/// 獲得条件が課金で得られるものである場合に値を返します。それ以外の場合は null を返します。
		/// </summary>
		public UnlockConditionPaid GetUnlockConditionPaid()
		{
			// The discriminator is checked before the downcast, so a condition of another kind
			// yields null instead of an InvalidCastException, and a null UnlockCondition also
			// yields null.
			if (UnlockCondition != null && UnlockCondition.Discriminator == UnlockConditionType.Paid)
				return (UnlockConditionPaid) UnlockCondition;
			else return null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// ID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// ソート番号
		/// </summary>
		public int Order { get; set; }

		/// <summary>
		/// 名前
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 説明
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// アイコン画像ID
		/// </summary>
		public int ImageId { get; set; }

		/// <summary>
		/// 立ち絵情報
		/// </summary>
		public DramaActorDisplay Actor { get; set; }

		/// <summary>
		/// 獲得した時に抽選やガチャの中から獲得した、という場合に表示するメッセージを指定します
		/// </summary>
		public string UnlockMessage { get; set; }

		/// <summary>
		/// 獲得条件
		/// </summary>
		public UnlockCondition UnlockCondition { get; set; }

		/// <summary>
		/// 初期HP
		/// </summary>
		public int InitialHp { get; set; }

		/// <summary>
		/// 戦闘力
		/// </summary>
		public int Power { get; set; }

		/// <summary>
		/// 所持できるアイテムの最大数
		/// </summary>
		public int ItemMaxCount { get; set; }

		/// <summary>
		/// 所持できるクリスタルの最大数
		/// </summary>
		public int CrystalMaxCount { get; set; }

		/// <summary>
		/// キャラクターが持つ特殊能力の配列
		/// </summary>
		public Ability[] Abilities { get; set; }

		/// <summary>
		/// キャラクターが装備しているアイテムのIDリスト
		/// </summary>
		public int[] HeadgearItemIds { get; set; }

		/// <summary>
		/// マスタの管理者用コメント
		/// </summary>
		public string Memo { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// 各フィールドの値を指定して新しいインスタンスを初期化します。
		/// </summary>
		public CharacterMaster(int id = 0, int order = 0, string name = null, string description = null, int imageId = 0, DramaActorDisplay actor = null, string unlockMessage = null, UnlockCondition unlockCondition = null, int initialHp = 0, int power = 0, int itemMaxCount = 0, int crystalMaxCount = 0, Ability[] abilities = null, int[] headgearItemIds = null, string memo = null)
		{
			// Every parameter has a default, so the registered factory can call new
			// CharacterMaster() with no arguments and get zero or null in every field.
			Id = id;
			Order = order;
			Name = name;
			Description = description;
			ImageId = imageId;
			Actor = actor;
			UnlockMessage = unlockMessage;
			UnlockCondition = unlockCondition;
			InitialHp = initialHp;
			Power = power;
			ItemMaxCount = itemMaxCount;
			CrystalMaxCount = crystalMaxCount;
			Abilities = abilities;
			HeadgearItemIds = headgearItemIds;
			Memo = memo;
		}

		/// <summary>
		/// <see cref="CharacterMaster"/> クラスの静的コンストラクタです。
		/// </summary>
		static CharacterMaster()
		{
			// Each RecordFieldInfo gives the field's type, its serialized name and its index,
			// which is the key used by Get and Set. The last flag is true exactly for the int
			// fields (0, 1, 4 and 8 to 11), the same indices GetNumber and SetNumber handle.
			// Adding a numeric field therefore means updating this list and all four switches.
			TypeRepository.Register(typeof(CharacterMaster),
				new ComplexTypeInfo(typeof(CharacterMaster), new RecordFieldInfo[] {
					new RecordFieldInfo(typeof(int), "id", 0, true),
					new RecordFieldInfo(typeof(int), "order", 1, true),
					new RecordFieldInfo(typeof(string), "name", 2, false),
					new RecordFieldInfo(typeof(string), "description", 3, false),
					new RecordFieldInfo(typeof(int), "image_id", 4, true),
					new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 5, false),
					new RecordFieldInfo(typeof(string), "unlock_message", 6, false),
					new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 7, false),
					new RecordFieldInfo(typeof(int), "initial_hp", 8, true),
					new RecordFieldInfo(typeof(int), "power", 9, true),
					new RecordFieldInfo(typeof(int), "item_max_count", 10, true),
					new RecordFieldInfo(typeof(int), "crystal_max_count", 11, true),
					new RecordFieldInfo(typeof(Ability[]), "abilities", 12, false),
					new RecordFieldInfo(typeof(int[]), "headgear_item_ids", 13, false),
					new RecordFieldInfo(typeof(string), "memo", 14, false),
					},
					701281243,
					() => new CharacterMaster()
				)
			);
		}

		#endregion

		#region IRecordAccessor Members

		/// <summary>
		/// Value-type fields come back boxed. An index outside 0 to 14 returns null, which looks
		/// the same as a reference field that is null.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index) {
				case 0: return Id;
				case 1: return Order;
				case 2: return Name;
				case 3: return Description;
				case 4: return ImageId;
				case 5: return Actor;
				case 6: return UnlockMessage;
				case 7: return UnlockCondition;
				case 8: return InitialHp;
				case 9: return Power;
				case 10: return ItemMaxCount;
				case 11: return CrystalMaxCount;
				case 12: return Abilities;
				case 13: return HeadgearItemIds;
				case 14: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Handles only the int fields; any other index, including string or array fields, yields
		/// default(Number) rather than failing.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index) {
				case 0: return Id;
				case 1: return Order;
				case 4: return ImageId;
				case 8: return InitialHp;
				case 9: return Power;
				case 10: return ItemMaxCount;
				case 11: return CrystalMaxCount;
				default: return default(Number);
			}
		}

		/// <summary>
		/// An unknown index is silently ignored. Casts are not checked against the registered type:
		/// a boxed long for index 0 throws InvalidCastException, and null for an int field throws
		/// NullReferenceException.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index) {
				case 0: Id = (int) value; break;
				case 1: Order = (int) value; break;
				case 2: Name = (string) value; break;
				case 3: Description = (string) value; break;
				case 4: ImageId = (int) value; break;
				case 5: Actor = (DramaActorDisplay) value; break;
				case 6: UnlockMessage = (string) value; break;
				case 7: UnlockCondition = (UnlockCondition) value; break;
				case 8: InitialHp = (int) value; break;
				case 9: Power = (int) value; break;
				case 10: ItemMaxCount = (int) value; break;
				case 11: CrystalMaxCount = (int) value; break;
				case 12: Abilities = (Ability[]) value; break;
				case 13: HeadgearItemIds = (int[]) value; break;
				case 14: Memo = (string) value; break;
			}
		}

		/// <summary>
		/// Mirrors GetNumber: each numeric index converts the Number explicitly to int, and other
		/// indices are ignored.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index) {
				case 0: Id = (int) value; break;
				case 1: Order = (int) value; break;
				case 4: ImageId = (int) value; break;
				case 8: InitialHp = (int) value; break;
				case 9: Power = (int) value; break;
				case 10: ItemMaxCount = (int) value; break;
				case 11: CrystalMaxCount = (int) value; break;
			}
		}

		#endregion

		#region IIdentifiable Members

		/// <summary>
		/// Gives the inventory layer the same integer Id as an Identity through ToIdentity,
		/// computed on each read.
		/// </summary>
		WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id { get { return Id.ToIdentity(); } }

		#endregion

		#region IDependent<MasterRepository> Members

		private MasterRepository MasterRepository { get { return _masters; } }

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Nested objects get the same repository so their own lookups work; a null Actor or
			// UnlockCondition is skipped, and Abilities are not forwarded.
			if (Actor != null) Actor.SetRepository(repository);
			if (UnlockCondition != null) UnlockCondition.SetRepository(repository);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// キャラクターが装備しているアイテムの ItemMasterリスト
		/// </summary>
		public IEnumerable<ItemMaster> HeadgearItemMasters { get { return HeadgearItemIds.Select(x => MasterRepository.GetItem(x)); } }

		#endregion
	}

	#endregion
}
