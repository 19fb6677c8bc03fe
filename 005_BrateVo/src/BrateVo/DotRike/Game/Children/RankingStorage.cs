using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The results of every finished run, by dungeon, kept in local storage (the Ranking record).
	/// Within a dungeon they rank by score; in a time attack the clears rank first, by their time.
	/// </summary>
	public class RankingStorage
	{
		const string RankingPath = "Ranking";

		readonly GameModel _game;
		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;
		Dictionary<int, AdventureResult[]> _ranking;

		public RankingStorage(GameModel game, IStorage storage, ISerializerFactory serializer)
		{
			_game = game;
			_storage = storage;
			_serializer = serializer;
		}

		/// <summary>
		/// The results of each dungeon played, best first (Rank 1).
		/// </summary>
		public IReadOnlyDictionary<int, AdventureResult[]> Ranking => _ranking ?? (_ranking = Load());

		public IEnumerable<AdventureResult> GetResults(int dungeonMasterId)
		{
			AdventureResult[] results;
			return Ranking.TryGetValue(dungeonMasterId, out results) ? results : Enumerable.Empty<AdventureResult>();
		}

		public void Add(AdventureResult result)
		{
			result.SetRepository(_game.Masters);
			Set(result.DungeonMasterId, GetResults(result.DungeonMasterId).Concat(new[] { result }));
			Save();
		}

		/// <summary>
		/// Protects (or no longer protects) the result of the given date; false when there is none.
		/// </summary>
		public bool TrySetProtect(DateTimeOffset date, bool isProtected)
		{
			var result = Ranking.Values.SelectMany(x => x).FirstOrDefault(x => x.Date == date);
			if (result == null) return false;
			result.IsProtected = isProtected;
			Save();
			return true;
		}

		public Ranking ToRecord()
		{
			return new Ranking(Ranking.Select(x => new RankingItem(x.Key, x.Value)).ToArray());
		}

		/// <summary>
		/// Replaces every result (a restored backup) and writes them.
		/// </summary>
		public void Reset(Ranking ranking)
		{
			_ranking = ToDictionary(ranking);
			Save();
		}

		Dictionary<int, AdventureResult[]> Load()
		{
			return ToDictionary(_storage.Exists(RankingPath) ? _serializer.Deserialize<Ranking>(_storage.ReadBytes(RankingPath)) : null);
		}

		Dictionary<int, AdventureResult[]> ToDictionary(Ranking ranking)
		{
			_ranking = new Dictionary<int, AdventureResult[]>();
			foreach (var item in ranking?.Items ?? new RankingItem[0])
			{
				var results = item.Items ?? new AdventureResult[0];
				results.SetRepository<AdventureResult, MasterRepository>(_game.Masters);
				Set(item.DungeonMasterId, results);
			}
			return _ranking;
		}

		void Set(int dungeonMasterId, IEnumerable<AdventureResult> results)
		{
			var sorted = (_game.Masters.GetDungeon(dungeonMasterId)?.IsTimeAttack == true
				? results.OrderByDescending(x => x.ResultType == DungeonResultType.Clear).ThenBy(x => x.ElapsedSeconds)
				: results.OrderByDescending(x => x.Score)).ThenBy(x => x.Date).ToArray();
			for (var i = 0; i < sorted.Length; i++) sorted[i].Rank = i + 1;
			_ranking[dungeonMasterId] = sorted;
		}

		void Save()
		{
			_storage.Write(RankingPath, _serializer.SerializeToBytes(ToRecord()));
		}
	}
}
