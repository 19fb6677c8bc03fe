/*
 * Records an expedition in progress: the character that left, the expedition master ID and the
 * start time. EndTime and RemainingTime are computed on each read from StartDateTime plus the
 * master's Minutes. That master is looked up through the MasterRepository, so SetRepository must
 * run before EndTime, RemainingTime or ExpeditionMaster is used. The static constructor's field
 * indices must match the accessor switches.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	#region Classes

	public class CurrentExpedition : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Fields

		/// <summary>
		/// Null until SetRepository runs. RemainingTime subtracts the local DateTime.Now, converted
		/// to DateTimeOffset, from EndTime. For example, with a start of 10:00 and Minutes of 90,
		/// EndTime is 11:30, because TimeSpan carries the extra minutes into hours. At 11:40
		/// RemainingTime is minus ten minutes, so it goes negative once the expedition is overdue.
		/// </summary>
		protected MasterRepository _masters;

		#endregion

		#region Properties

		/// <summary>
		/// この探索計画が完了するまでの残り時間
		/// </summary>
		public TimeSpan RemainingTime { get { return EndTime - DateTime.Now; } }

		/// <summary>
		/// この探索計画の完了予定日時
		/// </summary>
		public DateTimeOffset EndTime { get { return StartDateTime + new TimeSpan(0, ExpeditionMaster.Minutes, 0); } }

		/// <summary>
		/// 探索計画に出発したキャラクター
		/// </summary>
		public ExpeditionCharacter Character { get; set; }

		/// <summary>
		/// 探索計画のマスタID
		/// </summary>
		public int ExpeditionMasterId { get; set; }

		/// <summary>
		/// 探索計画に出発した日時
		/// </summary>
		public DateTimeOffset StartDateTime { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// 各フィールドの値を指定して新しいインスタンスを初期化します。
		/// </summary>
		public CurrentExpedition(ExpeditionCharacter character = null, int expeditionMasterId = 0, DateTimeOffset startDateTime = default(DateTimeOffset))
		{
			Character = character;
			ExpeditionMasterId = expeditionMasterId;
			StartDateTime = startDateTime;
		}

		/// <summary>
		/// <see cref="CurrentExpedition"/> クラスの静的コンストラクタです。
		/// </summary>
		static CurrentExpedition()
		{
			// Only expedition_master_id carries the true flag, matching the single index that
			// GetNumber and SetNumber handle.
			TypeRepository.Register(typeof(CurrentExpedition),
				new ComplexTypeInfo(typeof(CurrentExpedition), new RecordFieldInfo[] {
					new RecordFieldInfo(typeof(ExpeditionCharacter), "character", 0, false),
					new RecordFieldInfo(typeof(int), "expedition_master_id", 1, true),
					new RecordFieldInfo(typeof(DateTimeOffset), "start_date_time", 2, false),
					},
					-1856365362,
					() => new CurrentExpedition()
				)
			);
		}

		#endregion

		#region IRecordAccessor Members

		object IRecordAccessor.Get(int index)
		{
			switch (index) {
				case 0: return Character;
				case 1: return ExpeditionMasterId;
				case 2: return StartDateTime;
				default: return null;
			}
		}

		/// <summary>
		/// The master ID is the only numeric field; other indices give default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index) {
				case 1: return ExpeditionMasterId;
				default: return default(Number);
			}
		}

		/// <summary>
		/// Unknown indices are ignored; null for index 1 or 2 throws when unboxed.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index) {
				case 0: Character = (ExpeditionCharacter) value; break;
				case 1: ExpeditionMasterId = (int) value; break;
				case 2: StartDateTime = (DateTimeOffset) value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index) {
				case 1: ExpeditionMasterId = (int) value; break;
			}
		}

		#endregion

		#region IDependent<MasterRepository> Members

		private MasterRepository MasterRepository { get { return _masters; } }

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Passes the repository on to the departed character when there is one.
			if (Character != null) Character.SetRepository(repository);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// 探索計画の ExpeditionMaster
		/// </summary>
		public ExpeditionMaster ExpeditionMaster { get { return MasterRepository.GetExpedition(ExpeditionMasterId); } }

		#endregion
	}

	#endregion
}
