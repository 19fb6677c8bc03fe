using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Serialization;
using WelneLio.Resource;
using WelneLio.Storage;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Game
{
	/// <summary>
	/// The root of the game's state: the master data, the player's settings and the saved game
	/// (the last sync result), kept in local storage.
	/// </summary>
	public class GameModel
	{
		const string SyncResultPath = "SyncResult";

		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;

		public GameModel(IStorage storage, ISerializerFactory serializer)
		{
			_storage = storage;
			_serializer = serializer;
			OptionModel = new OptionModel(this, storage, serializer);
		}

		public MasterRepository Masters { get; private set; }

		public OptionModel OptionModel { get; }

		/// <summary>
		/// The version of the masters the server serves.
		/// </summary>
		public MasterVersion MasterVersion { get; set; }

		/// <summary>
		/// The saved game; null until LoadSyncResult finds one.
		/// </summary>
		public SyncResult SyncResult { get; private set; }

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
		/// Reads the saved game; a damaged one throws.
		/// </summary>
		public void LoadSyncResult()
		{
			if (!_storage.Exists(SyncResultPath)) return;
			SyncResult = _serializer.Deserialize<SyncResult>(_storage.ReadBytes(SyncResultPath));
			(SyncResult as IDependent<MasterRepository>)?.SetRepository(Masters);
		}

		public void DeleteSyncResult()
		{
			_storage.Delete(SyncResultPath);
			SyncResult = null;
		}
	}
}
