using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Dependency;
using WelneLio.Inventories;
using WelneLio.Randoms;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Expeditions: a character is sent on one (for the tickets it needs) and, once its minutes
	/// have passed or it is completed at once (a few times a day), brings back a reward drawn from
	/// the expedition's tables. Progress is kept as ActionRecordExpedition records.
	/// </summary>
	public class ExpeditionModel
	{
		readonly GameModel _game;
		readonly Subject<Null> _ticketChanged = new Subject<Null>();
		readonly Subject<Null> _expeditionChanged = new Subject<Null>();
		readonly Subject<Null> _unlockedChanged = new Subject<Null>();
		readonly RandomBase _random = new XorshiftRandom((uint)Environment.TickCount);

		public ExpeditionModel(GameModel game)
		{
			_game = game;
			ExpeditionTicket = new SimpleItemHolder<int>(() => Sync?.ExpeditionTicket ?? 0, _ticketChanged.Merge(game.SyncResultLoaded));
			CurrentExpedition = new SimpleItemHolder<CurrentExpedition>(() => Sync?.CurrentExpedition, _expeditionChanged.Merge(game.SyncResultLoaded));
		}

		SyncResult Sync => _game.SyncResult;
		MasterRepository Masters => _game.Masters;

		public INotifyItemChangedItem<int> ExpeditionTicket { get; }

		/// <summary>
		/// The expedition under way; null when none.
		/// </summary>
		public INotifyItemChangedItem<CurrentExpedition> CurrentExpedition { get; }

		/// <summary>
		/// Raised when an expedition may have been unlocked (one finished, one bought).
		/// </summary>
		public IObservable<Null> UnlockedChanged => _unlockedChanged.Merge(_game.SyncResultLoaded);

		public void AddTicket(int count)
		{
			Sync.ExpeditionTicket += count;
			_game.SaveSyncResult();
			_ticketChanged.OnNext(null);
		}

		/// <summary>
		/// How often the expedition was finished.
		/// </summary>
		public int GetAchievedCount(int expeditionMasterId)
		{
			return GetRecord(expeditionMasterId)?.AchievedCount ?? 0;
		}

		/// <summary>
		/// Open when it has no unlock condition, when it was unlocked (bought), or when its
		/// condition is met.
		/// </summary>
		public bool IsUnlocked(int expeditionMasterId)
		{
			var master = Masters.GetExpedition(expeditionMasterId);
			if (master == null) return false;
			return master.UnlockCondition == null || GetRecord(expeditionMasterId)?.Unlocked == true || _game.DungeonModel.IsConditionMet(master.UnlockCondition);
		}

		/// <summary>
		/// Unlocks an expedition (a bought one).
		/// </summary>
		public void Unlock(int expeditionMasterId)
		{
			var record = GetRecord(expeditionMasterId);
			if (record == null)
				Sync.ExpeditionRecords = (Sync.ExpeditionRecords ?? new ActionRecordExpedition[0]).Concat(new[] { new ActionRecordExpedition(expeditionMasterId, 0, true) }).ToArray();
			else
				record.Unlocked = true;
			_game.SaveSyncResult();
			_unlockedChanged.OnNext(null);
		}

		/// <summary>
		/// Sends the character on an expedition, paying its tickets; refused (null) when it is
		/// locked, another is under way, the tickets are short or the storehouse is full.
		/// </summary>
		public CurrentExpedition Start(int expeditionMasterId, int characterMasterId, DateTimeOffset now)
		{
			var master = Masters.GetExpedition(expeditionMasterId);
			if (master == null || !IsUnlocked(expeditionMasterId) || Sync.CurrentExpedition != null
				|| Sync.ExpeditionTicket < master.RequiredTicketCount || _game.ItemModel.IsStorehouseFull) return null;

			Sync.ExpeditionTicket -= master.RequiredTicketCount;
			var expedition = new CurrentExpedition(new ExpeditionCharacter(ExpeditionCharacterType.Player, characterMasterId), expeditionMasterId, now);
			expedition.SetRepository(Masters);
			Sync.CurrentExpedition = expedition;
			_game.SaveSyncResult();
			_ticketChanged.OnNext(null);
			_expeditionChanged.OnNext(null);
			return expedition;
		}

		/// <summary>
		/// How many more expeditions can be completed at once on the day of now.
		/// </summary>
		public int GetCompleteInstantlyRemainingCount(DateTimeOffset now)
		{
			var log = Sync.ExpeditionCompleteInstantlyLog?.CompletedDateTimes ?? new DateTimeOffset[0];
			var limit = Masters.ExpeditionSettingMaster?.CompleteInstantlyLimit ?? 0;
			return Math.Max(0, limit - log.Count(x => x.ToOffset(now.Offset).Date == now.Date));
		}

		public int GetCompleteInstantlyRemainingCount() => GetCompleteInstantlyRemainingCount(DateTimeOffset.Now);

		/// <summary>
		/// The time to record an instant completion at; false when none is left today.
		/// </summary>
		public bool TryGetCompleteInstantlyDate(DateTimeOffset now, out DateTimeOffset date)
		{
			date = now;
			return GetCompleteInstantlyRemainingCount(now) > 0;
		}

		/// <summary>
		/// Ends the expedition under way: on time (now past its end), or at once when an instant
		/// completion date is given (which is logged). Its reward (the one-time table's on the
		/// first finish) goes to the storehouse. Null when none is under way, it is not over yet,
		/// or no instant completion is left.
		/// </summary>
		public ExpeditionResult Finish(DateTimeOffset now, DateTimeOffset? instantlyDate = null)
		{
			var expedition = Sync.CurrentExpedition;
			if (expedition == null) return null;
			if (instantlyDate.HasValue)
			{
				if (GetCompleteInstantlyRemainingCount(instantlyDate.Value) == 0) return null;
				var log = Sync.ExpeditionCompleteInstantlyLog?.CompletedDateTimes ?? new DateTimeOffset[0];
				Sync.ExpeditionCompleteInstantlyLog = new ExpeditionCompleteInstantlyLog(log.Concat(new[] { instantlyDate.Value }).ToArray());
			}
			else if (now < expedition.EndTime)
			{
				return null;
			}

			var master = expedition.ExpeditionMaster;
			var record = GetRecord(master.Id);
			var table = record == null || record.AchievedCount == 0 ? master.JustOnceItemLotteryTable?.Rewards : null;
			var lot = Draw(table != null && table.Length > 0 ? table : master.Rewards);
			Item reward = null;
			if (lot != null)
			{
				var itemMaster = Masters.GetItem(lot.ItemMasterId);
				reward = _game.ItemModel.Receive(new RewardItem(lot.ItemMasterId, 0)) ?? _game.ItemModel.CreateItem(lot.ItemMasterId);
				reward.BonusAbility = master.LotteryAbility(itemMaster, _random);
			}

			if (record == null)
				Sync.ExpeditionRecords = (Sync.ExpeditionRecords ?? new ActionRecordExpedition[0]).Concat(new[] { new ActionRecordExpedition(master.Id, 1, false) }).ToArray();
			else
				record.AchievedCount++;
			Sync.CurrentExpedition = null;
			_game.SaveSyncResult();
			_expeditionChanged.OnNext(null);
			_unlockedChanged.OnNext(null);
			return new ExpeditionResult(reward, null, expedition.Character, master);
		}

		ItemLotteryItem Draw(ItemLotteryItem[] items)
		{
			if (items == null) return null;
			var total = items.Sum(x => x.Probability);
			if (total <= 0) return null;
			var draw = _random.Next(total);
			return items.First(x => (draw -= x.Probability) < 0);
		}

		ActionRecordExpedition GetRecord(int expeditionMasterId)
		{
			return Sync.ExpeditionRecords?.FirstOrDefault(x => x.MasterId == expeditionMasterId);
		}
	}
}
