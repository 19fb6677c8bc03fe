using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The gallery: the monsters met and items found (GalleryAchievement records), the monsters
	/// tamed (those that dropped their crystal) and the player's favourites among them, and the
	/// rewards for filling the gallery and the ranch.
	/// </summary>
	public class GalleryModel
	{
		const string FavoriteMonstersPath = "FavoriteMonsters";

		readonly GameModel _game;
		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;

		public GalleryModel(GameModel game, IStorage storage, ISerializerFactory serializer)
		{
			_game = game;
			_storage = storage;
			_serializer = serializer;
		}

		SyncResult Sync => _game.SyncResult;
		MasterRepository Masters => _game.Masters;

		public IEnumerable<GalleryAchievement> Achievements => Sync.GalleryAchievements ?? new GalleryAchievement[0];

		public IEnumerable<int> OpenedGalleryGiftIds => Sync.OpenedGalleryGiftIds.Values();

		/// <summary>
		/// Adds what a run met and found: kills and crystals are counted up, new entries join.
		/// </summary>
		public void AddAchievements(IEnumerable<GalleryAchievement> achievements)
		{
			var list = Achievements.ToList();
			foreach (var achievement in achievements)
			{
				var known = list.FirstOrDefault(x => x.Discriminator == achievement.Discriminator && GetEntryMasterId(x) == GetEntryMasterId(achievement));
				var enemy = achievement as GalleryAchievementEnemy;
				if (known == null)
				{
					achievement.SetRepository(Masters);
					list.Add(achievement);
				}
				else if (enemy != null)
				{
					((GalleryAchievementEnemy)known).KilledCount += enemy.KilledCount;
					((GalleryAchievementEnemy)known).CrystalDroppedCount += enemy.CrystalDroppedCount;
				}
			}
			Sync.GalleryAchievements = list.ToArray();
			_game.SaveSyncResult();
		}

		/// <summary>
		/// An entry is kept by its enemy master or its item master.
		/// </summary>
		static int GetEntryMasterId(GalleryAchievement achievement)
		{
			var enemy = achievement as GalleryAchievementEnemy;
			return enemy != null ? enemy.EnemyMasterId : ((GalleryAchievementItem)achievement).ItemMasterId;
		}

		/// <summary>
		/// The monster galleries with an entry met, as the monster gallery counts them.
		/// </summary>
		public int GetGalleryCurrentCount() => Achievements.OfType<GalleryAchievementEnemy>().Select(x => x.GalleryMasterId).Distinct().Count();

		public int GetGalleryTotalCount() => Masters.Galleries.Count();

		/// <summary>
		/// The monsters tamed: those whose crystal dropped.
		/// </summary>
		public IEnumerable<GalleryAchievementEnemy> GetAllTamedEnemies()
		{
			return Achievements.OfType<GalleryAchievementEnemy>().Where(x => x.CrystalDroppedCount > 0);
		}

		public int GetTamedCount() => GetAllTamedEnemies().Select(x => x.GalleryMasterId).Distinct().Count();

		/// <summary>
		/// The monsters of the gallery that can be tamed (that drop a crystal).
		/// </summary>
		public int GetCanTameCount()
		{
			return Masters.Galleries.OfType<GalleryMasterEnemy>().Count(x => x.EnemyMaster.Any(y => y != null && y.DropCrystal != null));
		}

		public IEnumerable<GalleryMasterEnemy> GetTameEnemies(EnemyType type)
		{
			return GetAllTamedEnemies().Where(x => x.EnemyMaster?.Type == type).Select(x => x.GalleryMaster).OfType<GalleryMasterEnemy>().Distinct();
		}

		/// <summary>
		/// The gallery ids of the favourite monsters, kept in a file of their own.
		/// </summary>
		public IEnumerable<int> FavoriteMonsters
		{
			get { return _storage.Exists(FavoriteMonstersPath) ? _serializer.Deserialize<int[]>(_storage.ReadBytes(FavoriteMonstersPath)) : new int[0]; }
		}

		public void UpdateFavoriteMonsters(IEnumerable<int> galleryMasterIds)
		{
			_storage.Write(FavoriteMonstersPath, _serializer.SerializeToBytes(galleryMasterIds.Distinct().ToArray()));
		}

		/// <summary>
		/// The rewards earned (gallery entries or monsters tamed reached their count) and not
		/// opened yet.
		/// </summary>
		public IEnumerable<GalleryReward> GetGalleryRewards()
		{
			var setting = Masters.GallerySettingMaster;
			if (setting == null) return Enumerable.Empty<GalleryReward>();
			var gallery = (setting.GalleryRewards ?? new GalleryReward[0]).Where(x => x.Count <= GetGalleryCurrentCount());
			var ranch = (setting.RanchRewards ?? new GalleryReward[0]).Where(x => x.Count <= GetTamedCount());
			return gallery.Concat(ranch).Where(x => !Sync.OpenedGalleryGiftIds.Has(x.GiftMasterId)).GroupBy(x => x.GiftMasterId).Select(x => x.First()).ToArray();
		}

		/// <summary>
		/// Receives a reward's gift, once.
		/// </summary>
		public void OpenGalleryReward(int giftMasterId)
		{
			if (Sync.OpenedGalleryGiftIds.Has(giftMasterId)) return;
			_game.HomeModel.ReceiveGift(Masters.GetGift(giftMasterId));
			Sync.OpenedGalleryGiftIds = Sync.OpenedGalleryGiftIds.With(giftMasterId);
			_game.SaveSyncResult();
		}
	}
}
