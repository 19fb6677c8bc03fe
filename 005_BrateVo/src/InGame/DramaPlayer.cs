/*
 * Runs a standalone drama player that takes its input from standard input. After the dotrike asset
 * bundles initialize, it reads three lines in order: title, libretto JSON and game setting JSON.
 * It then plays the drama in the DramaView. AssetManager and AudioPlayer are created on first
 * access. Creating the audio player registers destruction of _audioRoot with Disposables and, if a
 * TaskHelperBehaviour exists, stops all sounds when that helper is destroyed.
 */
using InGame;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using System;
using System.Reactive.Disposables;
using System.Threading;
using GeneratedCommon.Serialization.Json;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public class DramaPlayer : TypedMonoBehaviour
	{
		[SerializeField]
		DramaView _dramaView;
		[SerializeField]
		GameObject _audioRoot;
		AssetManager _assetManager;
		public AssetManager AssetManager
		{
			get { return _assetManager ?? (_assetManager = new AssetManager()); }
		}
		AudioPlayer _audioPlayer;
		public AudioPlayer AudioPlayer
		{
			get
			{
				if (_audioPlayer == null)
				{
					Disposables.Add(Disposable.Create(() => Destroy(_audioRoot)));
					var audioEngine = new AudioEngineUnity(_audioRoot) { ResourceProvider = AssetManager.Sounds };
					_audioPlayer = new AudioPlayer(audioEngine);
					if (TaskHelperBehaviour.Instance != null)
					{
						TaskHelperBehaviour.Instance.Destroyed.Subscribe(() => _audioPlayer.StopAll());
					}
				}
				return _audioPlayer;
			}
		}

		protected override void Awake()
		{
			// Sets the window to a fixed 432 by 768 resolution before base initialization.
			Screen.SetResolution(432, 768, false);
			base.Awake();
		}
		protected override void Start()
		{
			AssetBundleAssetLoader.InitializeAsync("dotrike").OnSuccess(() =>
			{
				string title = Console.In.ReadLine();
				string librettoText = Console.In.ReadLine();
				string gameSettingText = Console.In.ReadLine();

				// An empty or missing libretto line skips playback, and the game setting line is
				// parsed only when a libretto is present.
				if (!string.IsNullOrEmpty(librettoText))
				{
					var libretto = JsonSerializerFactory.Deserialize<DramaLibretto>(librettoText);
					var gameSettingDrama = JsonSerializerFactory.Deserialize<GameSettingMasterDrama>(gameSettingText);
					var am = new AssetManager();
					_dramaView.Play(title, libretto, gameSettingDrama, am.Dramas, AudioPlayer, null, false, CancellationToken.None);
				}
			}).FireAndForget();
		}
	}
}
