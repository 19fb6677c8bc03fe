using System.Collections.Generic;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The replays of finished runs, one file each in a folder of local storage, named by the
	/// result's ReplayDataFileNamePrefix.
	/// </summary>
	public class DungeonReplayStorage
	{
		readonly IStorage _folder;
		readonly ISerializerFactory _serializer;

		public DungeonReplayStorage(IStorage storage, ISerializerFactory serializer, string folder)
		{
			_folder = storage.OpenFolder(folder);
			_serializer = serializer;
		}

		public IEnumerable<string> FileNamePrefixes => _folder.GetFiles();

		public bool Exists(string fileNamePrefix) => _folder.Exists(fileNamePrefix);

		/// <summary>
		/// The replay kept under the prefix; null when there is none.
		/// </summary>
		public DungeonReplayData Read(string fileNamePrefix)
		{
			return Exists(fileNamePrefix) ? _serializer.Deserialize<DungeonReplayData>(_folder.ReadBytes(fileNamePrefix)) : null;
		}

		public void Write(string fileNamePrefix, DungeonReplayData data)
		{
			_folder.Write(fileNamePrefix, _serializer.SerializeToBytes(data));
		}

		public void Delete(string fileNamePrefix)
		{
			if (Exists(fileNamePrefix)) _folder.Delete(fileNamePrefix);
		}
	}
}
