/*
 * A dungeon's master-data record. It keeps per-dungeon settings as properties and registers a
 * fixed field schema when the type is first used. It exposes those fields by number through
 * Get/Set and GetNumber/SetNumber, so generic serializers can read and fill an instance built by
 * the parameterless factory. Related master records such as floors, help entries and characters
 * are looked up on demand through the MasterRepository given to SetRepository. SetRepository must
 * run before any derived property or a lottery that reaches a table is used, because each of those
 * dereferences _masters, which stays null until then.
 */
using WelneLio.Randoms;
using GeneratedCommon.Serialization;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Inventories;
using GeneratedCommon;
using GeneratedCommon.Dependency;
namespace BrateVo.DotRike
{
    /// <summary>
    /// The class is both a plain data holder and its own field accessor, so every property listed
    /// in the static registration must stay in step with the four switch methods below.
    /// </summary>
    public class DungeonMaster : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::WelneLio.Inventories.IIdentifiable, global::GeneratedCommon.IDependent<MasterRepository>
    {
       /// <summary>
       /// Narrows UnlockCondition to the paid variant by checking Discriminator and not the runtime
       /// type. It returns null both when there is no condition and when the condition is of
       /// another kind, so callers cannot tell those two cases apart from the result.
       /// </summary>
       public UnlockConditionPaid GetUnlockConditionPaid()
		{
			if (UnlockCondition != null && UnlockCondition.Discriminator == UnlockConditionType.Paid)
			{
				return (UnlockConditionPaid) UnlockCondition;
			}
			return null;
		}


        /// <summary>
        /// Runtime state kept outside the registered schema (indices 0–29), so the accessors never
        /// read or write it. The constructor does not set it either, so it stays null until
        /// something assigns it.
        /// </summary>
        public System.Collections.Generic.Dictionary<DungeonAchievementType, bool> Achievement;

        /// <summary>
        /// Like IsNew below, this flag is not part of the registered fields and keeps its default
        /// of false unless code elsewhere sets it.
        /// </summary>
        public bool IsUnlocked;

        public bool IsNew;

        /// <summary>
        /// Picks the lottery table for a floor by treating each table's MaxFloor as the length of a
        /// consecutive band, not as an absolute floor number. Bands are checked in array order.
        /// </summary>
        public BonusAbility LotteryAbility( ItemMaster itemMaster, int floor,RandomBase random )
		{
			if (BonusAbilityRankLotteryTables == null) return null;
			// Running total of band lengths. For tables with MaxFloor 5 and 10, floors up to 5 use
			// the first table and floors 6–15 use the second.
			int sumFloor = 0;
			foreach (var i in BonusAbilityRankLotteryTables)
			{
				sumFloor += i.MaxFloor;
				// Floor 8 fails the first check (8 > 5) and matches the second (8 <= 15). Floors
				// of zero or below always hit the first table.
				if (floor <= sumFloor)
				{
					// The actual draw is delegated to the repository, so SetRepository must have
					// been called before a floor reaches a table.
					return _masters.LotteryAbility(i.Items, itemMaster, random );
				}
			}
			// Reached for an empty table array or a floor past the summed bands, for example floor
			// 16 with the tables above. A null result is also what a null table array gives.
			return null;
		}

		/// <summary>
		/// This and the following shortcuts compare against a single DungeonType, so at most one of
		/// them is true for any record.
		/// </summary>
		public bool IsNormal { get { return DungeonType == DungeonType.Normal; } }

		public bool IsTimeAttack { get { return DungeonType == DungeonType.TimeAttack; } }

		public bool IsTutorial { get { return DungeonType == DungeonType.Tutorial; } }

		public bool IsPuzzle { get { return DungeonType == DungeonType.Puzzle; } }

		public bool IsBossRush { get { return DungeonType == DungeonType.BossRush; } }
		/// <summary>
		/// ダンジョンユニークなID
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// フロアマスタのID
		/// </summary>
		public int FloorId { get; set; }
		/// <summary>
		/// 表示順番
		/// </summary>
		public int Order { get; set; }
		/// <summary>
		/// ダンジョン名
		/// </summary>
		public string DungeonName { get; set; }
		/// <summary>
		/// ダンジョン説明文
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// 階数
		/// </summary>
		public int FloorCount { get; set; }
		/// <summary>
		/// ダンジョン種類
		/// </summary>
		public DungeonType DungeonType { get; set; }
		/// <summary>
		/// タイムアタック時の情報
		/// </summary>
		public TimeAttackInfo TimeAttackInfo { get; set; }
		/// <summary>
		/// チェックポイント情報
		/// </summary>
		public Checkpoint Checkpoint { get; set; }
		/// <summary>
		/// 解放メッセージ
		/// </summary>
		public string UnlockMessage { get; set; }
		/// <summary>
		/// 解放条件
		/// </summary>
		public UnlockCondition UnlockCondition { get; set; }
		/// <summary>
		/// 未識別アイテムの種類
		/// </summary>
		public DungeonUnidentifiableItemType UnidentifiableItemType { get; set; }
		/// <summary>
		/// 武器/盾の識別されている状態で呪われている確率
		/// </summary>
		public int WeaponAndShieldCurseProbability { get; set; }
		/// <summary>
		/// アクセサリの識別されている状態で呪われている確率
		/// </summary>
		public int AccessoryCurseProbability { get; set; }
		/// <summary>
		/// アイテムの持ち込みの可否
		/// </summary>
		public bool CanBringItem { get; set; }
		/// <summary>
		/// ブースト効果
		/// </summary>
		public Ability BoostAbility { get; set; }
		/// <summary>
		/// 全ての人が初回クリアで1回クリアしたらおしまい。
		/// </summary>
		public bool IsOneTime { get; set; }
		/// <summary>
		/// 評価のリクエストをするダンジョン。
		/// </summary>
		public bool? IsReviewRequest { get; set; }
		/// <summary>
		/// クリアしたときにトロフィーが獲得できるなら。
		/// </summary>
		public bool? CanAcquireTrophy { get; set; }
		/// <summary>
		/// エンディングを再生するか
		/// </summary>
		public bool? IsPlayEnding { get; set; }
		/// <summary>
		/// ダンジョン入場時のヘルプのId
		/// </summary>
		public int? DungeonEnteredHelpId { get; set; }
		/// <summary>
		/// ダンジョンクリア時のヘルプのId
		/// </summary>
		public int? DungeonClearedHelpId { get; set; }
		/// <summary>
		/// 承認されたキャラクター群。
		/// </summary>
		public int[] ApprovedCharacterIds { get; set; }
		/// <summary>
		/// エンチャント抽選テーブル。
		/// </summary>
		public BonusAbilityRankLotteryTable[] BonusAbilityRankLotteryTables { get; set; }
		/// <summary>
		/// リーダーボード情報。
		/// </summary>
		public PlatformId[] LeaderboardIds { get; set; }
		/// <summary>
		/// 実績情報。
		/// </summary>
		public PlatformId[] AchievementIds { get; set; }
		/// <summary>
		/// 報酬
		/// </summary>
		public DungeonReward[] DungeonRewards { get; set; }
		/// <summary>
		/// 初期レベル。
		/// </summary>
		public int? InitialLevel { get; set; }
		/// <summary>
		/// 新規にダンジョンが追加された時に表示するヘルプのId。ない場合は表示しない。
		/// </summary>
		public int? NewAdditionHelpId { get; set; }
		/// <summary>
		/// メモ。
		/// </summary>
		public string Memo { get; set; }

		/// <summary>
		/// Every parameter is optional, which gives the parameterless form that the registration's
		/// factory uses. Fields are then filled by index through Set/SetNumber. Arrays and objects
		/// are stored as passed in.
		/// </summary>
		public DungeonMaster(int id = 0, int floorId = 0, int order = 0, string dungeonName = null, string description = null, int floorCount = 0, DungeonType dungeonType = DungeonType.Normal, TimeAttackInfo timeAttackInfo = null, Checkpoint checkpoint = null, string unlockMessage = null, UnlockCondition unlockCondition = null, DungeonUnidentifiableItemType unidentifiableItemType = DungeonUnidentifiableItemType.None, int weaponAndShieldCurseProbability = 0, int accessoryCurseProbability = 0, bool canBringItem = false, Ability boostAbility = null, bool isOneTime = false, bool? isReviewRequest = null, bool? canAcquireTrophy = null, bool? isPlayEnding = null, int? dungeonEnteredHelpId = null, int? dungeonClearedHelpId = null, int[] approvedCharacterIds = null, BonusAbilityRankLotteryTable[] bonusAbilityRankLotteryTables = null, PlatformId[] leaderboardIds = null, PlatformId[] achievementIds = null, DungeonReward[] dungeonRewards = null, int? initialLevel = null, int? newAdditionHelpId = null, string memo = null)
		{
			Id = id;
			FloorId = floorId;
			Order = order;
			DungeonName = dungeonName;
			Description = description;
			FloorCount = floorCount;
			DungeonType = dungeonType;
			TimeAttackInfo = timeAttackInfo;
			Checkpoint = checkpoint;
			UnlockMessage = unlockMessage;
			UnlockCondition = unlockCondition;
			UnidentifiableItemType = unidentifiableItemType;
			WeaponAndShieldCurseProbability = weaponAndShieldCurseProbability;
			AccessoryCurseProbability = accessoryCurseProbability;
			CanBringItem = canBringItem;
			BoostAbility = boostAbility;
			IsOneTime = isOneTime;
			IsReviewRequest = isReviewRequest;
			CanAcquireTrophy = canAcquireTrophy;
			IsPlayEnding = isPlayEnding;
			DungeonEnteredHelpId = dungeonEnteredHelpId;
			DungeonClearedHelpId = dungeonClearedHelpId;
			ApprovedCharacterIds = approvedCharacterIds;
			BonusAbilityRankLotteryTables = bonusAbilityRankLotteryTables;
			LeaderboardIds = leaderboardIds;
			AchievementIds = achievementIds;
			DungeonRewards = dungeonRewards;
			InitialLevel = initialLevel;
			NewAdditionHelpId = newAdditionHelpId;
			Memo = memo;
		}

		/// <summary>
		/// Registers the schema once per type: column name, field index and a flag. The flag is
		/// true for exactly the value-typed and nullable fields (indices 0, 1, 2, 5, 6, 11–14,
		/// 16–21, 27, 28), the same set that GetNumber and SetNumber handle. Adding a field means
		/// adding it here, to the constructor and to each accessor with the same index.
		/// </summary>
		static DungeonMaster()
		{
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(DungeonMaster), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DungeonMaster), new global::GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "floor_id", 1, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "order", 2, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "dungeon_name", 3, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "description", 4, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "floor_count", 5, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonType), "dungeon_type", 6, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(TimeAttackInfo), "time_attack_info", 7, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(Checkpoint), "checkpoint", 8, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "unlock_message", 9, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 10, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonUnidentifiableItemType), "unidentifiable_item_type", 11, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "weapon_and_shield_curse_probability", 12, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "accessory_curse_probability", 13, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "can_bring_item", 14, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(Ability), "boost_ability", 15, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_one_time", 16, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "is_review_request", 17, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "can_acquire_trophy", 18, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "is_play_ending", 19, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "dungeon_entered_help_id", 20, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "dungeon_cleared_help_id", 21, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int[]), "approved_character_ids", 22, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityRankLotteryTable[]), "bonus_ability_rank_lottery_tables", 23, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(PlatformId[]), "leaderboard_ids", 24, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(PlatformId[]), "achievement_ids", 25, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonReward[]), "dungeon_rewards", 26, false),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "initial_level", 27, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "new_addition_help_id", 28, true),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 29, false),
			}, 274759667, () => new DungeonMaster(), null));
		}


		/// <summary>
		/// The index here is the position given in the registration; an index outside 0–29 yields
		/// null rather than an error.
		/// </summary>
		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			// Value-typed fields come back boxed, and the enums come back as their enum type, not
			// as int.
			switch ((int)index)
			{
				case 0: return Id;
				case 1: return FloorId;
				case 2: return Order;
				case 3: return DungeonName;
				case 4: return Description;
				case 5: return FloorCount;
				case 6: return DungeonType;
				case 7: return TimeAttackInfo;
				case 8: return Checkpoint;
				case 9: return UnlockMessage;
				case 10: return UnlockCondition;
				case 11: return UnidentifiableItemType;
				case 12: return WeaponAndShieldCurseProbability;
				case 13: return AccessoryCurseProbability;
				case 14: return CanBringItem;
				case 15: return BoostAbility;
				case 16: return IsOneTime;
				case 17: return IsReviewRequest;
				case 18: return CanAcquireTrophy;
				case 19: return IsPlayEnding;
				case 20: return DungeonEnteredHelpId;
				case 21: return DungeonClearedHelpId;
				case 22: return ApprovedCharacterIds;
				case 23: return BonusAbilityRankLotteryTables;
				case 24: return LeaderboardIds;
				case 25: return AchievementIds;
				case 26: return DungeonRewards;
				case 27: return InitialLevel;
				case 28: return NewAdditionHelpId;
				case 29: return Memo;
				default : return null;
			}
		}

		/// <summary>
		/// Numeric view used for fields flagged true in the registration. Enums are converted to
		/// their int value. Bools, nullables and ints rely on conversions into Number.
		/// Reference-typed or unknown indices get a default Number instead of an error.
		/// </summary>
		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch ((int)index)
			{
				case 0: return Id;
				case 1: return FloorId;
				case 2: return Order;
				case 5: return FloorCount;
				// The enum goes through int so the Number holds the underlying value; SetNumber
				// reverses this with the same two casts.
				case 6: return (int)DungeonType;
				case 11: return (int)UnidentifiableItemType;
				case 12: return WeaponAndShieldCurseProbability;
				case 13: return AccessoryCurseProbability;
				case 14: return CanBringItem;
				case 16: return IsOneTime;
				case 17: return IsReviewRequest;
				case 18: return CanAcquireTrophy;
				case 19: return IsPlayEnding;
				case 20: return DungeonEnteredHelpId;
				case 21: return DungeonClearedHelpId;
				case 27: return InitialLevel;
				case 28: return NewAdditionHelpId;
				default :  return new global::GeneratedCommon.Serialization.Number();
			}
		}

		/// <summary>
		/// Each case unboxes with a direct cast, so the boxed value must already have the field's
		/// exact type. A boxed long for index 0, for example, throws InvalidCastException. Indices
		/// with no case are ignored without notice.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch ((int)index)
			{
				case 0:
					Id = (int)value;
					break;
				case 1:
					FloorId = (int)value;
					break;
				case 2:
					Order = (int)value;
					break;
				case 3:
					DungeonName = (string)value;
					break;
				case 4:
					Description = (string)value;
					break;
				case 5:
					FloorCount = (int)value;
					break;
				case 6:
					// Assigns the enum straight from the boxed value; numeric input for this field
					// goes through SetNumber instead.
					DungeonType = (DungeonType)value;
					break;
				case 7:
					TimeAttackInfo = (TimeAttackInfo)value;
					break;
				case 8:
					Checkpoint = (Checkpoint)value;
					break;
				case 9:
					UnlockMessage = (string)value;
					break;
				case 10:
					UnlockCondition = (UnlockCondition)value;
					break;
				case 11:
					UnidentifiableItemType = (DungeonUnidentifiableItemType)value;
					break;
				case 12:
					WeaponAndShieldCurseProbability = (int)value;
					break;
				case 13:
					AccessoryCurseProbability = (int)value;
					break;
				case 14:
					CanBringItem = (bool)value;
					break;
				case 15:
					BoostAbility = (Ability)value;
					break;
				case 16:
					IsOneTime = (bool)value;
					break;
				case 17:
					// Casting to a nullable type accepts a null value and stores no value, unlike
					// the non-nullable bool cases, which throw on null.
					IsReviewRequest = (bool?)value;
					break;
				case 18:
					CanAcquireTrophy = (bool?)value;
					break;
				case 19:
					IsPlayEnding = (bool?)value;
					break;
				case 20:
					DungeonEnteredHelpId = (int?)value;
					break;
				case 21:
					DungeonClearedHelpId = (int?)value;
					break;
				case 22:
					ApprovedCharacterIds = (int[])value;
					break;
				case 23:
					BonusAbilityRankLotteryTables = (BonusAbilityRankLotteryTable[])value;
					break;
				case 24:
					LeaderboardIds = (PlatformId[])value;
					break;
				case 25:
					AchievementIds = (PlatformId[])value;
					break;
				case 26:
					DungeonRewards = (DungeonReward[])value;
					break;
				case 27:
					InitialLevel = (int?)value;
					break;
				case 28:
					NewAdditionHelpId = (int?)value;
					break;
				case 29:
					Memo = (string)value;
					break;
			}
		}
		/// <summary>
		/// Counterpart of GetNumber covering the same indices. Setting a reference-typed field by
		/// number has no case and leaves the record unchanged.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch ((int)index)
			{
				case 0:
					Id = (int)value;
					break;
				case 1:
					FloorId = (int)value;
					break;
				case 2:
					Order = (int)value;
					break;
				case 5:
					FloorCount = (int)value;
					break;
				case 6:
					// Number is first converted to int and then to the enum, so an int with no
					// named member is still stored as is.
					DungeonType = (DungeonType)(int)value;
					break;
				case 11:
					UnidentifiableItemType = (DungeonUnidentifiableItemType)(int)value;
					break;
				case 12:
					WeaponAndShieldCurseProbability = (int)value;
					break;
				case 13:
					AccessoryCurseProbability = (int)value;
					break;
				case 14:
					CanBringItem = (bool)value;
					break;
				case 16:
					IsOneTime = (bool)value;
					break;
				case 17:
					// Whether a Number can stand for "no value" depends on Number's conversion to
					// bool?, which decides what reaches the property.
					IsReviewRequest = (bool?)value;
					break;
				case 18:
					CanAcquireTrophy = (bool?)value;
					break;
				case 19:
					IsPlayEnding = (bool?)value;
					break;
				case 20:
					DungeonEnteredHelpId = (int?)value;
					break;
				case 21:
					DungeonClearedHelpId = (int?)value;
					break;
				case 27:
					InitialLevel = (int?)value;
					break;
				case 28:
					NewAdditionHelpId = (int?)value;
					break;
			}
		}

		/// <summary>
		/// The explicit interface member turns the integer Id into an Identity, so this record is
		/// identified by the same value as its "id" column.
		/// </summary>
		Identity IIdentifiable.Id { get { return Id.ToIdentity(); } }

		/// <summary>
		/// Shared lookup source for every derived property and for LotteryAbility; it is assigned
		/// only in SetRepository.
		/// </summary>
		protected MasterRepository _masters;
		
		/// <summary>
		/// Private wrapper used by the derived properties; it returns the field as is, so it is
		/// null before SetRepository.
		/// </summary>
		MasterRepository MasterRepository { get { return _masters; } }
		
		/// <summary>
		/// Stores the repository and passes it on to the nested values that take one, skipping any
		/// that are null.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Checkpoint, BoostAbility and the lottery tables are not handed the repository here.
			if (TimeAttackInfo != null) TimeAttackInfo.SetRepository(repository);
			if (UnlockCondition != null) UnlockCondition.SetRepository(repository);
			// The rewards array is passed as a whole through a SetRepository call on the array
			// itself.
			if (DungeonRewards != null) DungeonRewards.SetRepository(repository);
		}

		/// <summary>導出プロパティ：フロアマスタ</summary>
		public FloorMaster FloorMaster
		{
			// Looked up on every access with nothing cached, so a changed FloorId takes effect at
			// once.
			get { return MasterRepository.GetFloor(FloorId); }
		}
		
		/// <summary>導出プロパティ：ダンジョン入場時のヘルプ</summary>
		public HelpMaster DungeonEnteredHelpMaster
		{
			// The nullable id is passed unchanged; what GetHelp returns for a missing id is
			// decided by the repository.
			get { return MasterRepository.GetHelp(DungeonEnteredHelpId); }
		}
		
		/// <summary>導出プロパティ：ダンジョンクリア時のヘルプ</summary>
		public HelpMaster DungeonClearedHelpMaster
		{
			get { return MasterRepository.GetHelp(DungeonClearedHelpId); }
		}
		
		/// <summary>導出プロパティ：キャラクター(キャラクターの候補)</summary>
		public IEnumerable<CharacterMaster> CharacterMaster
		{
			get
			{
				// Select is lazy, so characters are fetched only when the sequence is enumerated,
				// and again on each enumeration. A null ApprovedCharacterIds makes Select throw
				// ArgumentNullException at this call.
				return ApprovedCharacterIds.Select(x => MasterRepository.GetCharacter(x));
			}
		}
		
		/// <summary>導出プロパティ：新規追加時のヘルプ</summary>
		public HelpMaster NewAdditionHelpMaster
		{
			// Like the other help lookups, this resolves through the repository at call time,
			// using the id whose field comment says no help is shown when it is absent.
			get { return MasterRepository.GetHelp(NewAdditionHelpId); }
		}
	}
}
