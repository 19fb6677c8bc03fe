using System;
using System.Linq;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The player's settings on this device, kept in the ClientConfig record that
	/// SaveClientConfig writes to local storage.
	/// </summary>
	public class OptionModel
	{
		const string ClientConfigPath = "ClientConfig";

		readonly GameModel _game;
		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;
		readonly ClientConfig _config;

		public OptionModel(GameModel game, IStorage storage, ISerializerFactory serializer)
		{
			_game = game;
			_storage = storage;
			_serializer = serializer;
			_config = _storage.Exists(ClientConfigPath)
				? _serializer.Deserialize<ClientConfig>(_storage.ReadBytes(ClientConfigPath))
				: new ClientConfig();
		}

		public LanguageCode LanguageCode
		{
			get { return _config.LanguageCode; }
			set { _config.LanguageCode = value; }
		}

		/// <summary>
		/// The name of the language in the language masters; empty when it has none.
		/// </summary>
		public string GetLanguageDisplayName(LanguageCode code)
		{
			return _game.Masters?.Languages.FirstOrDefault(x => x.Code == code)?.Name ?? string.Empty;
		}

		public void SaveClientConfig()
		{
			_storage.Write(ClientConfigPath, _serializer.SerializeToBytes(_config));
		}
	}
}
