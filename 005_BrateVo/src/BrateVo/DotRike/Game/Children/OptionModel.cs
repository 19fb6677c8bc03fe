/*
 * Reads the device's client settings from storage once, in the constructor. The properties then
 * read and change only that in-memory record, and nothing reaches storage until SaveClientConfig
 * is called, so callers must save after editing. GDPR consent is kept apart, in its own storage
 * entry, and counts as given as soon as that entry exists.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The player's settings on this device, kept in the ClientConfig record that
	/// SaveClientConfig writes to local storage (a new one at full volume), and the GDPR consent.
	/// </summary>
	public class OptionModel
	{
		const string ClientConfigPath = "ClientConfig";
		const string GdprAgreedPath = "GdprAgreed";

		readonly GameModel _game;
		readonly IStorage _storage;
		readonly ISerializerFactory _serializer;
		readonly ClientConfig _config;
		readonly Subject<bool> _usePushNotificationsChanged = new Subject<bool>();

		public OptionModel(GameModel game, IStorage storage, ISerializerFactory serializer)
		{
			_game = game;
			_storage = storage;
			_serializer = serializer;
			// The record is read only here, so a later change to the stored entry is not seen by
			// this instance.
			_config = _storage.Exists(ClientConfigPath)
				? _serializer.Deserialize<ClientConfig>(_storage.ReadBytes(ClientConfigPath))
				: new ClientConfig(1, 1, 1);
		}

		public LanguageCode LanguageCode
		{
			get { return _config.LanguageCode; }
			set { _config.LanguageCode = value; }
		}

		public bool IsSignin
		{
			get { return _config.IsSignin; }
			set { _config.IsSignin = value; }
		}

		public bool IsLeftHanded
		{
			get { return _config.IsLeftHanded; }
			set { _config.IsLeftHanded = value; }
		}

		public bool IsDashModeDisabled
		{
			get { return _config.IsDashModeDisabled; }
			set { _config.IsDashModeDisabled = value; }
		}

		public bool DefaultIsAutoDash
		{
			get { return _config.DefaultIsAutoDash; }
			set { _config.DefaultIsAutoDash = value; }
		}

		public bool UsePushNotifications
		{
			get { return _config.UsePushNotifications; }
			set
			{
				// Setting the value it already has publishes nothing, so subscribers see only real
				// changes; the new value is still unsaved until SaveClientConfig runs.
				if (_config.UsePushNotifications == value) return;
				_config.UsePushNotifications = value;
				_usePushNotificationsChanged.OnNext(value);
			}
		}

		public IObservable<bool> UsePushNotificationsChanged => _usePushNotificationsChanged;

		public float BgmVolume
		{
			get { return (float)_config.BgmVolume; }
			set { _config.BgmVolume = value; }
		}

		public float SeVolume
		{
			get { return (float)_config.SeVolume; }
			set { _config.SeVolume = value; }
		}

		public float VoiceVolume
		{
			get { return (float)_config.VoiceVolume; }
			set { _config.VoiceVolume = value; }
		}

		/// <summary>
		/// Only the entry's existence matters; the timestamp that SetGdprAgreed writes is never
		/// read back, and nothing in this class removes the entry.
		/// </summary>
		public bool GetGdprAgreed() => _storage.Exists(GdprAgreedPath);

		public void SetGdprAgreed()
		{
			_storage.Write(GdprAgreedPath, DateTimeOffset.Now.ToString("o"));
		}

		/// <summary>
		/// The name of the language in the language masters; empty when it has none.
		/// </summary>
		public string GetLanguageDisplayName(LanguageCode code)
		{
			// Before GameModel loads the masters, Masters is null and this also returns the empty
			// string.
			return _game.Masters?.Languages.FirstOrDefault(x => x.Code == code)?.Name ?? string.Empty;
		}

		public void SaveClientConfig()
		{
			// Overwrites the whole stored record, so every setting changed since the last save is
			// written together.
			_storage.Write(ClientConfigPath, _serializer.SerializeToBytes(_config));
		}
	}
}
