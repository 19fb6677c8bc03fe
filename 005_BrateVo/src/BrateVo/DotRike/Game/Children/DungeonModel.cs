using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Progress in the dungeons: which are open, how often each was cleared (ActionRecordDungeon),
	/// the results of every run (the ranking) and their replays, the achievements and their
	/// rewards, and the storages of a run under way (suspended state, result not yet processed).
	/// </summary>
	public class DungeonModel
	{
		readonly GameModel _game;

		public DungeonModel(GameModel game, IStorage storage, ISerializerFactory serializer)
		{
			_game = game;
			DungeonInterruptionStorage = new RecordStorage(storage, serializer, "DungeonInterruption");
			DungeonReplayInterruptionStorage = new RecordStorage(storage, serializer, "DungeonReplayInterruption");
			DungeonResultStorage = new RecordStorage(storage, serializer, "DungeonResult");
			DungeonReplayStorage = new DungeonReplayStorage(storage, serializer, "DungeonReplay");
			RankingStorage = new RankingStorage(game, storage, serializer);
		}

		SyncResult Sync => _game.SyncResult;
		MasterRepository Masters => _game.Masters;

		/// <summary>
		/// The state of a suspended run, and the replay recorded up to the suspension.
		/// </summary>
		public RecordStorage DungeonInterruptionStorage { get; }
		public RecordStorage DungeonReplayInterruptionStorage { get; }

		/// <summary>
		/// The result of a finished run, kept until its end processing is done.
		/// </summary>
		public RecordStorage DungeonResultStorage { get; }

		public DungeonReplayStorage DungeonReplayStorage { get; }
		public RankingStorage RankingStorage { get; }

		/// <summary>
		/// Every dungeon, with whether it is open, new (open and never entered) and its achievements.
		/// </summary>
		public IEnumerable<DungeonMaster> DungeonItems
		{
			get
			{
				foreach (var master in Masters.Dungeon.Items)
				{
					master.IsUnlocked = IsUnlocked(master);
					master.IsNew = master.IsUnlocked && !Sync.DungeonLineupIds.Has(master.Id);
					master.Achievement = GetAchievement(master.Id);
					yield return master;
				}
			}
		}

		public int TotalDungeonPlayTimeSeconds => Sync.TotalDungeonPlayTimeSeconds;

		/// <summary>
		/// Whether the equipment was already saved once after a game over (it can be only once).
		/// </summary>
		public bool IsDungeonSalvation => Sync.IsDungeonSalvation;

		public bool IsAchievedTimeAttack => Sync.IsAchievedTimeAttack;

		public int TutorialCharacterMasterId => Masters.DungeonSettingMaster.TutorialCharacterMasterId;

		public int? FindTutorialDungeonMasterId()
		{
			return Masters.Dungeon.Items.Where(x => x.IsTutorial).OrderBy(x => x.Order).Select(x => (int?)x.Id).FirstOrDefault();
		}

		/// <summary>
		/// Cleared once, or there is no tutorial.
		/// </summary>
		public bool IsTutorialCleared
		{
			get
			{
				var id = FindTutorialDungeonMasterId();
				return id == null || GetAchievedCount(id.Value) > 0;
			}
		}

		public bool IsUnlocked(DungeonMaster master)
		{
			return master.UnlockCondition == null || GetRecord(master.Id)?.Unlocked == true || IsConditionMet(master.UnlockCondition);
		}

		/// <summary>
		/// A dungeon or expedition condition is met when that one was finished Count times; a paid
		/// one only by buying (which unlocks the record).
		/// </summary>
		public bool IsConditionMet(UnlockCondition condition)
		{
			switch (condition)
			{
				case null:
					return true;
				case UnlockConditionDungeon dungeon:
					return GetAchievedCount(dungeon.DungeonMasterId) >= dungeon.Count;
				case UnlockConditionExpedition expedition:
					return _game.ExpeditionModel.GetAchievedCount(expedition.ExpeditionMasterId) >= expedition.Count;
				default:
					return false;
			}
		}

		/// <summary>
		/// Unlocks a dungeon (a bought one).
		/// </summary>
		public void Unlock(int dungeonMasterId)
		{
			GetOrAddRecord(dungeonMasterId).Unlocked = true;
			_game.SaveSyncResult();
		}

		/// <summary>
		/// How often the dungeon was cleared.
		/// </summary>
		public int GetAchievedCount(int dungeonMasterId) => GetRecord(dungeonMasterId)?.AchievedCount ?? 0;

		/// <summary>
		/// How often the dungeon was played to the end (every result kept).
		/// </summary>
		public int GetTotalPlayCount(int dungeonMasterId) => RankingStorage.GetResults(dungeonMasterId).Count();

		/// <summary>
		/// The deepest floor reached in the dungeon; 0 before any run.
		/// </summary>
		public int GetCompletedFloorNumber(int dungeonMasterId)
		{
			return RankingStorage.GetResults(dungeonMasterId).Select(x => x.CompletedFloorNumber).DefaultIfEmpty(0).Max();
		}

		/// <summary>
		/// The seals the dungeon was cleared under, over all its runs; null when none.
		/// </summary>
		public SealType? GetSealed(DungeonMaster master)
		{
			var seals = RankingStorage.GetResults(master.Id).Where(x => x.Sealed != null).Select(x => x.Sealed.Value).ToArray();
			return seals.Length == 0 ? (SealType?)null : seals.Aggregate((x, y) => x | y);
		}

		/// <summary>
		/// The dungeon's checkpoint, once a run has reached its floor.
		/// </summary>
		public bool TryStartFromCheckpoint(int dungeonMasterId, out Checkpoint checkpoint)
		{
			checkpoint = Masters.GetDungeon(dungeonMasterId)?.Checkpoint;
			return checkpoint != null && GetCompletedFloorNumber(dungeonMasterId) >= checkpoint.FloorNumber;
		}

		/// <summary>
		/// For each achievement the dungeon rewards, whether one of its runs achieved it.
		/// </summary>
		public Dictionary<DungeonAchievementType, bool> GetAchievement(int dungeonMasterId)
		{
			var master = Masters.GetDungeon(dungeonMasterId);
			var results = RankingStorage.GetResults(dungeonMasterId).ToArray();
			var achievement = new Dictionary<DungeonAchievementType, bool>();
			foreach (var reward in master?.DungeonRewards ?? new DungeonReward[0])
				achievement[reward.AchievementType] = results.Any(x => IsAchieved(master, x, reward.AchievementType));
			return achievement;
		}

		static bool IsAchieved(DungeonMaster master, AdventureResult result, DungeonAchievementType type)
		{
			if (result.ResultType != DungeonResultType.Clear) return false;
			switch (type)
			{
				case DungeonAchievementType.Clear:
					return true;
				case DungeonAchievementType.SpecialClear:
					return result.IsSkinDiving && !result.IsStartFromCheckpoint;
				case DungeonAchievementType.SpecialClearFromCheckpoint:
					return result.IsSkinDiving && result.IsStartFromCheckpoint;
				case DungeonAchievementType.TargetTimeClear:
					return master.TimeAttackInfo != null && result.ElapsedSeconds <= master.TimeAttackInfo.TargetSeconds;
			}
			return false;
		}

		/// <summary>
		/// The ending plays after clearing a dungeon that has it, until it has been seen.
		/// </summary>
		public bool IsPlayEnding(int dungeonMasterId)
		{
			return Masters.GetDungeon(dungeonMasterId)?.IsPlayEnding == true && !Sync.IsEndingRead;
		}

		public bool IsOpeningRead => Sync.IsOpeningRead;

		public void SetOpeningRead()
		{
			Sync.IsOpeningRead = true;
			_game.SaveSyncResult();
		}

		public void SetEndingRead()
		{
			Sync.IsEndingRead = true;
			_game.SaveSyncResult();
		}

		public void SetDungeonSalvation(bool value)
		{
			Sync.IsDungeonSalvation = value;
			_game.SaveSyncResult();
		}

		/// <summary>
		/// The time-attack gift, received once.
		/// </summary>
		public void OpenTimeAttackReward(int giftMasterId)
		{
			if (Sync.IsAchievedTimeAttack) return;
			_game.HomeModel.ReceiveGift(Masters.GetGift(giftMasterId));
			Sync.IsAchievedTimeAttack = true;
			_game.SaveSyncResult();
		}

		/// <summary>
		/// Keeps a finished run: its result joins the ranking (its replay, if any, is kept under
		/// its prefix), its time the total play time, a clear the clear count; achievements reached
		/// for the first time give their reward gifts, and the fairy has bread again.
		/// </summary>
		public bool SaveAdventureResult(AdventureResult result, DungeonReplayData replayData = null)
		{
			if (replayData != null) DungeonReplayStorage.Write(result.ReplayDataFileNamePrefix, replayData);
			var before = GetAchievement(result.DungeonMasterId);
			RankingStorage.Add(result);

			Sync.TotalDungeonPlayTimeSeconds += result.ElapsedSeconds;
			if (result.ResultType == DungeonResultType.Clear) GetOrAddRecord(result.DungeonMasterId).AchievedCount++;
			Sync.DungeonLineupIds = Sync.DungeonLineupIds.With(result.DungeonMasterId);
			Sync.IsAcquiredBread = false;

			var after = GetAchievement(result.DungeonMasterId);
			foreach (var reward in result.DungeonMaster.DungeonRewards ?? new DungeonReward[0])
			{
				if (!after[reward.AchievementType] || before[reward.AchievementType] || Sync.OpenedDungeonRewardGiftIds.Has(reward.GiftMasterId)) continue;
				_game.HomeModel.ReceiveGift(reward.GiftMaster);
				Sync.OpenedDungeonRewardGiftIds = Sync.OpenedDungeonRewardGiftIds.With(reward.GiftMasterId);
			}
			_game.SaveSyncResult();
			return true;
		}

		ActionRecordDungeon GetRecord(int dungeonMasterId)
		{
			return Sync.DungeonRecords?.FirstOrDefault(x => x.MasterId == dungeonMasterId);
		}

		ActionRecordDungeon GetOrAddRecord(int dungeonMasterId)
		{
			var record = GetRecord(dungeonMasterId);
			if (record != null) return record;
			record = new ActionRecordDungeon(dungeonMasterId);
			Sync.DungeonRecords = (Sync.DungeonRecords ?? new ActionRecordDungeon[0]).Concat(new[] { record }).ToArray();
			return record;
		}
	}
}
