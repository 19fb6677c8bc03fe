using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Resource;

namespace WelneLio.Audio.Unity
{
    /// <summary>
    /// Unity's side of the audio: one AudioSource per channel on the root object, and clips
    /// loaded through the resource provider (none without one).
    /// </summary>
    public class AudioEngineUnity
    {
        readonly GameObject _root;
        readonly Dictionary<AudioCategories, AudioSource> _sources = new Dictionary<AudioCategories, AudioSource>();

        public AudioEngineUnity(GameObject root)
        {
            _root = root;
        }

        public IResourceProvider ResourceProvider { get; set; }

        public AudioSource GetSource(AudioCategories category)
        {
            if (!_sources.TryGetValue(category, out var source) || source == null)
            {
                _sources[category] = source = _root.AddComponent<AudioSource>();
            }
            return source;
        }

        public Task<AudioClip> LoadAsync(string path)
        {
            return ResourceProvider?.LoadAsync<AudioClip>(path) ?? Task.FromResult<AudioClip>(null);
        }
    }
}
