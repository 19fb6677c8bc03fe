/*
 * Previews a drama using settings from serialized fields. The coroutine first initializes the
 * dotrike asset bundles, then loads the master repository from a JSON path built from _master and
 * the optional _language. It then picks a drama by category and id, picks a libretto by character,
 * and plays it in the DramaView. Any exception from the coroutine is logged through OnError.
 * AssetManager and AudioPlayer are created on first access, and the audio player also ties
 * _audioRoot's destruction to Disposables.
 */
using System;
using InGame;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.Resource.Unity;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Serialization.Json;
using GeneratedCommon.Tasks;
using System.Collections;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using UnityEngine;

namespace InGame
{
	public class InternalDramaPlayer : TypedMonoBehaviour
	{
		[SerializeField]
		DramaView _dramaView;
		[SerializeField]
		MasterSelection _master;
		[SerializeField]
		DramaCategory _category = (DramaCategory)100;
		[SerializeField]
		int _dramaId = 1;
		[SerializeField]
		int _characterId;

		[SerializeField]
		string _language = string.Empty;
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


		protected override void Start()
		{
			gameObject.AddComponent<DiagnosticsBehaviour>();

			TaskHelper.StartCoroutine(PlayDramaIterator(CancellationToken.None)).OnError<Exception>(e => Debug.LogError(e));
		}

		IEnumerator PlayDramaIterator(CancellationToken ct)
		{
			yield return AssetBundleAssetLoader.InitializeAsync("dotrike");
			// For example, an empty _language gives a root of Json/ plus _master's string form,
			// and a language of en gives Json/ plus _master plus /en.
			var rp = new RawDataResourceProvider(new AssetBundleResourceProvider { RootPath = "Json/" + _master + (string.IsNullOrEmpty(_language) ? string.Empty : "/" + _language) });
			var loadingTask = MasterRepository.LoadAsync(rp, JsonSerializerFactory.Instance, ct);
			yield return loadingTask;
			var masterRepository = loadingTask.Result;

			var master = masterRepository.GetDrama((int)_category);
			var drama = master.Dramas.FirstOrDefault(x => x.Id == _dramaId);
			// A _characterId of 0 selects the libretto whose CharacterMasterId is null; any other
			// value must match exactly.
			var libretto = drama.Librettos.FirstOrDefault(x => x.CharacterMasterId == (_characterId == 0 ? (int?)null : _characterId));

			var assetManager = new AssetManager();
			// The settings come from the loaded repository's DramaSettingMaster, and cancellation
			// follows the token passed to the coroutine.
			yield return _dramaView.Play(drama.Title, libretto, masterRepository.DramaSettingMaster, assetManager.Dramas, AudioPlayer, null, false, ct);
		}
	}
}
