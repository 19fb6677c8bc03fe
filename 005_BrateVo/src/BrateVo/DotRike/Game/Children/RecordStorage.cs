using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// One record kept in a file of local storage (a suspended run, a run's result), written and
	/// read back through the game's serializer.
	/// </summary>
	public class RecordStorage
	{
		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;
		readonly string _path;

		public RecordStorage(IStorage storage, ISerializerFactory serializer, string path)
		{
			_storage = storage;
			_serializer = serializer;
			_path = path;
		}

		public bool Exists() => _storage.Exists(_path);

		/// <summary>
		/// The record kept; default when there is none.
		/// </summary>
		public T Read<T>()
		{
			return Exists() ? _serializer.Deserialize<T>(_storage.ReadBytes(_path)) : default(T);
		}

		public void Write<T>(T record)
		{
			_storage.Write(_path, _serializer.SerializeToBytes(record));
		}

		public void Delete()
		{
			if (Exists()) _storage.Delete(_path);
		}
	}
}
