using System;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;
using WelneLio.Resource;
using WelneLio.Storage;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Game
{
	/// <summary>
	/// The root of the game's state: the master data, the player's settings and the saved game
	/// (the last sync result), kept in local storage, and the child models that read and change it.
	/// </summary>
	public class GameModel
	{
		const string SyncResultPath = "SyncResult";

		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;
		readonly Subject<Null> _syncResultLoaded = new Subject<Null>();

		public GameModel(IStorage storage, ISerializerFactory serializer)
		{
			_storage = storage;
			_serializer = serializer;
			OptionModel = new OptionModel(this, storage, serializer);
			HomeModel = new HomeModel(this);
			DungeonModel = new DungeonModel(this, storage, serializer);
			ItemModel = new ItemModel(this);
			ShopModel = new ShopModel(this);
			ExpeditionModel = new ExpeditionModel(this);
			GalleryModel = new GalleryModel(this, storage, serializer);
			ProductModel = new ProductModel(this);
			CharacterModel = new CharacterModel(this);
			ReadDramaModel = new ReadDramaModel(this);
			BackupModel = new BackupModel(this, serializer);
			ItemGuide = new ItemGuideModel(this);
			ReadTipsModel = new ReadTipsModel(this);
		}

		public MasterRepository Masters { get; private set; }

		public OptionModel OptionModel { get; }
		public HomeModel HomeModel { get; }
		public DungeonModel DungeonModel { get; }
		public ItemModel ItemModel { get; }
		public ShopModel ShopModel { get; }
		public ExpeditionModel ExpeditionModel { get; }
		public GalleryModel GalleryModel { get; }
		public ProductModel ProductModel { get; }
		public CharacterModel CharacterModel { get; }
		public ReadDramaModel ReadDramaModel { get; }
		public BackupModel BackupModel { get; }
		public ItemGuideModel ItemGuide { get; }
		public ReadTipsModel ReadTipsModel { get; }

		/// <summary>
		/// The version of the masters the server serves.
		/// </summary>
		public MasterVersion MasterVersion { get; set; }

		/// <summary>
		/// The saved game; null until LoadSyncResult reads it, or starts a new one when none is saved.
		/// </summary>
		public SyncResult SyncResult { get; private set; }

		/// <summary>
		/// Raised after a saved game is read, started anew or restored, so that the children
		/// re-announce what they show.
		/// </summary>
		internal IObservable<Null> SyncResultLoaded => _syncResultLoaded;

		/// <summary>
		/// Loads the masters through the master API.
		/// </summary>
		public async Task LoadMastersAsync(IMasterApi api, CancellationToken ct)
		{
			Masters = await MasterRepository.LoadAsync(api, null, ct);
		}

		/// <summary>
		/// Loads the masters from the raw data of a language's resources, one table a master kind.
		/// </summary>
		public async Task LoadMastersAsync(IResourceProvider resourceProvider, ISerializerFactory serializer, CancellationToken ct)
		{
			Masters = await MasterRepository.LoadAsync(resourceProvider, serializer, ct);
		}

		/// <summary>
		/// Reads the saved game, or starts a new one when none is saved; a damaged one throws.
		/// </summary>
		public void LoadSyncResult()
		{
			SetSyncResult(_storage.Exists(SyncResultPath)
				? _serializer.Deserialize<SyncResult>(_storage.ReadBytes(SyncResultPath))
				: CreateNewSyncResult());
		}

		public void DeleteSyncResult()
		{
			_storage.Delete(SyncResultPath);
			SyncResult = null;
		}

		/// <summary>
		/// Writes the saved game to local storage; every change of the children ends here.
		/// </summary>
		public void SaveSyncResult()
		{
			_storage.Write(SyncResultPath, _serializer.SerializeToBytes(SyncResult));
		}

		/// <summary>
		/// Replaces the saved game (a restored backup) and writes it.
		/// </summary>
		internal void ResetSyncResult(SyncResult syncResult)
		{
			SetSyncResult(syncResult);
			SaveSyncResult();
		}

		void SetSyncResult(SyncResult syncResult)
		{
			SyncResult = syncResult;
			(SyncResult as IDependent<MasterRepository>)?.SetRepository(Masters);
			_syncResultLoaded.OnNext(null);
		}

		/// <summary>
		/// A new game: the characters that need nothing to be unlocked, and no gold, items or
		/// progress.
		/// </summary>
		SyncResult CreateNewSyncResult()
		{
			var characters = Masters.Characters.Where(x => x.UnlockCondition == null).OrderBy(x => x.Order).ToArray();
			return new SyncResult(
				latestSelectedCharacterId: characters.Select(x => (int?)x.Id).FirstOrDefault(),
				unlockedCharacterIds: characters.Select(x => new Id(x.Id)).ToArray(),
				medal: 0);
		}
	}
}
