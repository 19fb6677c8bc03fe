/*
 * Holds the outcome of one dungeon run (dungeon and character ids, final stats, reward items,
 * timing, score and flags) as a record. Its 25 fields are registered by index in the static
 * constructor and are read or written through four accessor methods that switch on the same
 * indexes. The nullable flags are stored in the *Internal properties and exposed as plain
 * booleans. SetRepository stores the master repository and hands it to any reward items present.
 * DungeonMaster, CharacterMaster, HeadgearItemMaster and, when boosted, BoostAbility all look
 * values up through that repository, so SetRepository must be called before any of them is read.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	public class AdventureResult : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository> {

		/// <summary>
		/// Stays null until SetRepository runs, and every master lookup property dereferences it,
		/// so reading one of them earlier throws NullReferenceException.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>
		/// Null means never set, and IsProtected reports null as false. The constructor, Set and
		/// SetNumber all write this property directly, so those writes never reach
		/// ProtectedChanged.
		/// </summary>
		internal bool? IsProtectedInternal { get; set; }
		public int DungeonMasterId { get; set; }
		public int CharacterMasterId { get; set; }
		public DungeonResultType ResultType { get; set; }
		public string ResultContent { get; set; }
		public int Level { get; set; }
		public int Exp { get; set; }
		public int MaxHp { get; set; }
		public int Power { get; set; }
		public int MaxPower { get; set; }
		public int Gold { get; set; }
		public RewardItem Weapon { get; set; }
		public RewardItem Shield { get; set; }
		public RewardItem Accessory { get; set; }
		public int ElapsedTurns { get; set; }
		public int ElapsedSeconds { get; set; }
		public int CompletedFloorNumber { get; set; }
		public int[] LapRecordsSeconds { get; set; }
		public int Score { get; set; }
		public bool IsSkinDiving { get; set; }
		public bool IsStartFromCheckpoint { get; set; }
		public DateTimeOffset Date { get; set; }

	/// <summary>
	/// Starts at false. As a BehaviorSubject it replays its latest value to each new subscriber,
	/// and it changes only through the IsProtected setter.
	/// </summary>
	private BehaviorSubject<bool> _protectedChanged = new BehaviorSubject<bool>(false);

	public bool IsProtected {
		get {
			return this.IsProtectedInternal ?? false;
		}
		set {
			this.IsProtectedInternal = value;
			// Emits on every assignment, even when the value is unchanged; setting true twice
			// sends true twice.
			_protectedChanged.OnNext (value);
		}
	}

	public IObservable<bool> ProtectedChanged {
		get {
			return _protectedChanged;
		}
	}

	/// <summary>
	/// This public field is outside the registered field table and the accessor switches, so record
	/// reads and writes never carry it.
	/// </summary>
	public int Rank;

	
	public bool IsBoosted {
		get {
			// A null IsBoostedInternal reads as false. Unlike IsProtected, assigning this sends no
			// notification.
			return this.IsBoostedInternal ?? false;
		}
		set {
			this.IsBoostedInternal = value;
		}
	}
	
	public Ability BoostAbility {
		get {
			// Needs the repository only when the result is boosted; an unboosted result returns
			// null without touching DungeonMaster.
			return this.IsBoosted ? this.DungeonMaster.BoostAbility : null;
		}
	}
	
	public string ReplayDataFileNamePrefix {
		get { 
			// Converts Date to UTC first, so the same instant gives the same prefix whatever its
			// offset: a time of 14:05:09 at +09:00 ends in 050509.
			return $"{Date.UtcDateTime:yyyyMMddHHmmss}";
		}
	}

	internal bool? IsBoostedInternal { get; set; }
	public int? Headgear { get; set; }
	public SealType? Sealed { get; set; }

		/// <summary>
		/// Every parameter has a default, so the registered factory can call this with no
		/// arguments. In that case ResultType becomes GameClear and every other field gets its
		/// type's zero or null.
		/// </summary>
		public AdventureResult(
			bool? isProtectedInternal = default(bool?),
			int dungeonMasterId = 0,
			int characterMasterId = 0,
			BrateVo.DotRike.DungeonResultType resultType = BrateVo.DotRike.DungeonResultType.GameClear,
			string resultContent = default(string),
			int level = 0,
			int exp = 0,
			int maxHp = 0,
			int power = 0,
			int maxPower = 0,
			int gold = 0,
			global::BrateVo.DotRike.RewardItem weapon = default(global::BrateVo.DotRike.RewardItem),
			global::BrateVo.DotRike.RewardItem shield = default(global::BrateVo.DotRike.RewardItem),
			global::BrateVo.DotRike.RewardItem accessory = default(global::BrateVo.DotRike.RewardItem),
			int elapsedTurns = 0,
			int elapsedSeconds = 0,
			int completedFloorNumber = 0,
			int[] lapRecordsSeconds = default(int[]),
			int score = 0,
			bool isSkinDiving = false,
			bool isStartFromCheckpoint = false,
			global::System.DateTimeOffset date = default(global::System.DateTimeOffset),
			bool? isBoostedInternal = default(bool?),
			int? headgear = default(int?),
			BrateVo.DotRike.SealType? @sealed = default(BrateVo.DotRike.SealType?)
		)
		{
			this.IsProtectedInternal = isProtectedInternal;
			this.DungeonMasterId = dungeonMasterId;
			this.CharacterMasterId = characterMasterId;
			this.ResultType = resultType;
			this.ResultContent = resultContent;
			this.Level = level;
			this.Exp = exp;
			this.MaxHp = maxHp;
			this.Power = power;
			this.MaxPower = maxPower;
			this.Gold = gold;
			this.Weapon = weapon;
			this.Shield = shield;
			this.Accessory = accessory;
			this.ElapsedTurns = elapsedTurns;
			this.ElapsedSeconds = elapsedSeconds;
			this.CompletedFloorNumber = completedFloorNumber;
			this.LapRecordsSeconds = lapRecordsSeconds;
			this.Score = score;
			this.IsSkinDiving = isSkinDiving;
			this.IsStartFromCheckpoint = isStartFromCheckpoint;
			this.Date = date;
			this.IsBoostedInternal = isBoostedInternal;
			this.Headgear = headgear;
			this.Sealed = @sealed;
		}

		static AdventureResult()
		{
			// Registers the field table that the record accessors rely on. Each entry's index must
			// match the case of the same number in Get, Set, GetNumber and SetNumber. The entries
			// marked isNumberType true are exactly the ones GetNumber and SetNumber handle. The
			// factory lambda builds an empty instance through the all-default constructor.
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(AdventureResult), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(AdventureResult), new global::GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(bool?),
					name: "is_protected_internal",
					index: 0,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "dungeon_master_id",
					index: 1,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "character_master_id",
					index: 2,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(BrateVo.DotRike.DungeonResultType),
					name: "result_type",
					index: 3,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(string),
					name: "result_content",
					index: 4,
					isNumberType: false
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "level",
					index: 5,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "exp",
					index: 6,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "max_hp",
					index: 7,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "power",
					index: 8,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "max_power",
					index: 9,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "gold",
					index: 10,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(global::BrateVo.DotRike.RewardItem),
					name: "weapon",
					index: 11,
					isNumberType: false
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(global::BrateVo.DotRike.RewardItem),
					name: "shield",
					index: 12,
					isNumberType: false
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(global::BrateVo.DotRike.RewardItem),
					name: "accessory",
					index: 13,
					isNumberType: false
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "elapsed_turns",
					index: 14,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "elapsed_seconds",
					index: 15,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "completed_floor_number",
					index: 16,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int[]),
					name: "lap_records_seconds",
					index: 17,
					isNumberType: false
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "score",
					index: 18,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(bool),
					name: "is_skin_diving",
					index: 19,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(bool),
					name: "is_start_from_checkpoint",
					index: 20,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(global::System.DateTimeOffset),
					name: "date",
					index: 21,
					isNumberType: false
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(bool?),
					name: "is_boosted_internal",
					index: 22,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int?),
					name: "headgear",
					index: 23,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(BrateVo.DotRike.SealType?),
					name: "sealed",
					index: 24,
					isNumberType: true
				),
			},
-1252258995,() => new global::BrateVo.DotRike.AdventureResult(),null						));
		}

		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			// Returns the property for the index as a boxed value. A nullable property holding
			// null boxes to null, which is the same result as an unknown index, so the result
			// alone cannot tell the two cases apart.
			switch(index)
			{
				case 0: return this.IsProtectedInternal;
				case 1: return this.DungeonMasterId;
				case 2: return this.CharacterMasterId;
				case 3: return this.ResultType;
				case 4: return this.ResultContent;
				case 5: return this.Level;
				case 6: return this.Exp;
				case 7: return this.MaxHp;
				case 8: return this.Power;
				case 9: return this.MaxPower;
				case 10: return this.Gold;
				case 11: return this.Weapon;
				case 12: return this.Shield;
				case 13: return this.Accessory;
				case 14: return this.ElapsedTurns;
				case 15: return this.ElapsedSeconds;
				case 16: return this.CompletedFloorNumber;
				case 17: return this.LapRecordsSeconds;
				case 18: return this.Score;
				case 19: return this.IsSkinDiving;
				case 20: return this.IsStartFromCheckpoint;
				case 21: return this.Date;
				case 22: return this.IsBoostedInternal;
				case 23: return this.Headgear;
				case 24: return this.Sealed;
				default: return null;
			}
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			// Only number-typed fields have cases here; indexes 4, 11 to 13, 17 and 21, and any
			// out-of-range index, return the default Number. Enum fields go out as their int
			// value, and Sealed is cast to int? so that a null stays null.
			switch(index)
			{
				case 0: return this.IsProtectedInternal;
				case 1: return this.DungeonMasterId;
				case 2: return this.CharacterMasterId;
				case 3: return (int)this.ResultType;
				case 5: return this.Level;
				case 6: return this.Exp;
				case 7: return this.MaxHp;
				case 8: return this.Power;
				case 9: return this.MaxPower;
				case 10: return this.Gold;
				case 14: return this.ElapsedTurns;
				case 15: return this.ElapsedSeconds;
				case 16: return this.CompletedFloorNumber;
				case 18: return this.Score;
				case 19: return this.IsSkinDiving;
				case 20: return this.IsStartFromCheckpoint;
				case 22: return this.IsBoostedInternal;
				case 23: return this.Headgear;
				case 24: return (int?)this.Sealed;
				default: return default(global::GeneratedCommon.Serialization.Number);
			}
		}

		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			// Unboxing requires the exact boxed type, so an int field given a boxed long or a null
			// throws. The nullable fields at 0, 22, 23 and 24 accept null. Unknown indexes are
			// ignored.
			switch(index)
			{
				case 0: this.IsProtectedInternal = (bool?)value; break;
				case 1: this.DungeonMasterId = (int)value; break;
				case 2: this.CharacterMasterId = (int)value; break;
				case 3: this.ResultType = (BrateVo.DotRike.DungeonResultType)value; break;
				case 4: this.ResultContent = (string)value; break;
				case 5: this.Level = (int)value; break;
				case 6: this.Exp = (int)value; break;
				case 7: this.MaxHp = (int)value; break;
				case 8: this.Power = (int)value; break;
				case 9: this.MaxPower = (int)value; break;
				case 10: this.Gold = (int)value; break;
				case 11: this.Weapon = (global::BrateVo.DotRike.RewardItem)value; break;
				case 12: this.Shield = (global::BrateVo.DotRike.RewardItem)value; break;
				case 13: this.Accessory = (global::BrateVo.DotRike.RewardItem)value; break;
				case 14: this.ElapsedTurns = (int)value; break;
				case 15: this.ElapsedSeconds = (int)value; break;
				case 16: this.CompletedFloorNumber = (int)value; break;
				case 17: this.LapRecordsSeconds = (int[])value; break;
				case 18: this.Score = (int)value; break;
				case 19: this.IsSkinDiving = (bool)value; break;
				case 20: this.IsStartFromCheckpoint = (bool)value; break;
				case 21: this.Date = (global::System.DateTimeOffset)value; break;
				case 22: this.IsBoostedInternal = (bool?)value; break;
				case 23: this.Headgear = (int?)value; break;
				case 24: this.Sealed = (BrateVo.DotRike.SealType?)value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			// Handles the same set of indexes as GetNumber. Enum fields are rebuilt by converting
			// the Number to int (or to int? for Sealed) and then casting to the enum.
			switch(index)
			{
				case 0: this.IsProtectedInternal = (bool?)value; break;
				case 1: this.DungeonMasterId = (int)value; break;
				case 2: this.CharacterMasterId = (int)value; break;
				case 3: this.ResultType = (BrateVo.DotRike.DungeonResultType)(int)value; break;
				case 5: this.Level = (int)value; break;
				case 6: this.Exp = (int)value; break;
				case 7: this.MaxHp = (int)value; break;
				case 8: this.Power = (int)value; break;
				case 9: this.MaxPower = (int)value; break;
				case 10: this.Gold = (int)value; break;
				case 14: this.ElapsedTurns = (int)value; break;
				case 15: this.ElapsedSeconds = (int)value; break;
				case 16: this.CompletedFloorNumber = (int)value; break;
				case 18: this.Score = (int)value; break;
				case 19: this.IsSkinDiving = (bool)value; break;
				case 20: this.IsStartFromCheckpoint = (bool)value; break;
				case 22: this.IsBoostedInternal = (bool?)value; break;
				case 23: this.Headgear = (int?)value; break;
				case 24: this.Sealed = (BrateVo.DotRike.SealType?)(int?)value; break;
			}
		}

		private MasterRepository MasterRepository { get { return this._masters; } }

		/// <summary>
		/// Passes the repository only to the reward items that exist at call time. An item assigned
		/// afterwards, for example through Set, does not receive it until this runs again.
		/// </summary>
		void global::GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(MasterRepository repository)
		{
			this._masters = repository;
			
			if(this.Weapon != null) this.Weapon.SetRepository(repository);
			
			if(this.Shield != null) this.Shield.SetRepository(repository);
			
			if(this.Accessory != null) this.Accessory.SetRepository(repository);
		}
		/// <summary>
		/// These properties cache nothing; each read runs a fresh lookup on the current id field.
		/// </summary>
		public global::BrateVo.DotRike.DungeonMaster DungeonMaster { get { return this.MasterRepository.GetDungeon(this.DungeonMasterId); } }
		public global::BrateVo.DotRike.CharacterMaster CharacterMaster { get { return this.MasterRepository.GetCharacter(this.CharacterMasterId); } }
		public global::BrateVo.DotRike.ItemMaster HeadgearItemMaster { get { return this.MasterRepository.GetItem(this.Headgear); } }
	}
}
