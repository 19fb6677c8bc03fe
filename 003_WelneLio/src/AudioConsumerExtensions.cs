using System;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.Resource.Unity;

/// <summary>
/// Sound for every consumer goes through one shared player, made on first use (and again once
/// the engine has destroyed its object) with clips loaded from Resources under Sounds/.
/// </summary>
public static class AudioConsumerExtensions
{
    static GameObject _root;
    static AudioPlayer _player;

    static AudioPlayer Player
    {
        get
        {
            if (_root == null)
            {
                _root = new GameObject("Audio");
                _player = new AudioPlayer(new AudioEngineUnity(_root) { ResourceProvider = new UnityResourcesResourceProvider { RootPath = "Sounds/" } });
            }
            return _player;
        }
    }

    public static void Play(this IAudioConsumer consumer, IPlayList playList)
    {
        Player.Play(playList);
    }

    public static void PlayExclusive(this IAudioConsumer consumer, IPlayList playList)
    {
        Player.PlayExclusive(playList);
    }

    /// <summary>
    /// Fades the channel out over one second.
    /// </summary>
    public static Task FadeOut(this IAudioConsumer consumer, AudioCategories category)
    {
        return consumer.FadeOut(category, TimeSpan.FromSeconds(1));
    }

    public static Task FadeOut(this IAudioConsumer consumer, AudioCategories category, TimeSpan duration)
    {
        return Player.FadeOut(category, duration);
    }

    public static void Stop(this IAudioConsumer consumer, AudioCategories category)
    {
        Player.Stop(category);
    }

    public static IPlayList GetCurrentBgm(this IAudioConsumer consumer)
    {
        return Player.GetCurrent(AudioCategories.Bgm);
    }
}
