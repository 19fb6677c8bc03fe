using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Audio.Unity;

namespace WelneLio.Audio
{
    /// <summary>
    /// Plays play lists on the engine's channels. Music loops until stopped or replaced, and the
    /// music already playing is left playing when asked for again; effects play once each, side
    /// by side. A clip still loading when its channel is stopped or given other music is not
    /// played.
    /// </summary>
    public class AudioPlayer
    {
        readonly AudioEngineUnity _engine;
        readonly Dictionary<AudioCategories, IPlayList> _current = new Dictionary<AudioCategories, IPlayList>();
        readonly Dictionary<AudioCategories, int> _generations = new Dictionary<AudioCategories, int>();

        public AudioPlayer(AudioEngineUnity engine)
        {
            _engine = engine;
        }

        /// <summary>
        /// The music playing (or loading) on the channel; null when it is stopped.
        /// </summary>
        public IPlayList GetCurrent(AudioCategories category)
        {
            return _current.TryGetValue(category, out var playList) ? playList : null;
        }

        public async void Play(IPlayList playList)
        {
            var category = playList.Category;
            var source = _engine.GetSource(category);
            var loop = category == AudioCategories.Bgm;
            if (loop)
            {
                if (Equals(GetCurrent(category), playList) && source.volume > 0) return;
                _current[category] = playList;
                Next(category);
                source.volume = 1f;
            }
            var generation = Generation(category);
            var clip = await _engine.LoadAsync(playList.Path);
            if (source == null || generation != Generation(category)) return;
            if (loop)
            {
                source.clip = clip;
                source.loop = true;
                source.Play();
            }
            else
            {
                source.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Stops every channel, then plays the play list alone.
        /// </summary>
        public void PlayExclusive(IPlayList playList)
        {
            StopAll();
            Play(playList);
        }

        public void Stop(AudioCategories category)
        {
            _current.Remove(category);
            Next(category);
            var source = _engine.GetSource(category);
            source.Stop();
            source.volume = 1f;
        }

        public void StopAll()
        {
            foreach (AudioCategories category in Enum.GetValues(typeof(AudioCategories))) Stop(category);
        }

        /// <summary>
        /// Lowers the channel's volume to nothing over the duration, in game time; what plays on
        /// it keeps playing, silent, until stopped.
        /// </summary>
        public Task FadeOut(AudioCategories category, TimeSpan duration)
        {
            return TaskHelper.StartCoroutine(Fade(_engine.GetSource(category), (float)duration.TotalSeconds));
        }

        static IEnumerator Fade(AudioSource source, float seconds)
        {
            var from = source.volume;
            for (var t = 0f; t < seconds && source != null; t += Time.deltaTime)
            {
                source.volume = from * (1f - t / seconds);
                yield return null;
            }
            if (source != null) source.volume = 0f;
        }

        int Generation(AudioCategories category)
        {
            return _generations.TryGetValue(category, out var generation) ? generation : 0;
        }

        void Next(AudioCategories category)
        {
            _generations[category] = Generation(category) + 1;
        }
    }
}
