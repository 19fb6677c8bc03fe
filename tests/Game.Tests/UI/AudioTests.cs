/*
 * Tests the audio player over a Unity audio engine that loads clips from Resources under
 * "Sounds/", and watches the Bgm AudioSource directly. It covers looping music, replacing and
 * stopping it, stopping while a clip is still loading, exclusive playback, and fade-out timed in
 * game frames.
 */
using System;
using UnityEngine;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.Resource.Unity;
using Xunit;

namespace Game.Tests.UI
{
    [Collection("Engine")]
    public class AudioTests
    {
        static readonly IPlayList Title = new PlayList(AudioCategories.Bgm, "Musics/BgmTitle");
        static readonly IPlayList Home = new PlayList(AudioCategories.Bgm, "Musics/BgmHome");
        static readonly IPlayList Ok = new PlayList(AudioCategories.SoundEffect, "SoundEffects/SystemOk");

        /// <summary>
        /// Resets the engine loop and builds a fresh engine, then returns the player together with
        /// the Bgm source so tests can read its clip, loop, volume and play state.
        /// </summary>
        static (AudioPlayer, AudioSource) Player()
        {
            EngineLoop.Reset();
            var engine = new AudioEngineUnity(new GameObject("audio")) { ResourceProvider = new UnityResourcesResourceProvider { RootPath = "Sounds/" } };
            return (new AudioPlayer(engine), engine.GetSource(AudioCategories.Bgm));
        }

        [Fact]
        public void MusicLoopsUntilReplacedOrStoppedAndAskingAgainKeepsIt()
        {
            var (player, music) = Player();
            player.Play(Title);
            // Loading is not immediate (the next test stops music that is still loading), so the
            // clip is checked after two frames.
            EngineLoop.RunFrames(2);
            Assert.Equal(("BgmTitle", true, true), (music.clip.name, music.loop, music.isPlaying));

            // Clearing the clip by hand shows whether asking for Title again reloads it; it does
            // not, because Title is already current.
            music.clip = null;
            player.Play(Title);
            EngineLoop.RunFrames(2);
            Assert.Null(music.clip);

            player.Play(Home);
            // A sound effect has its own category and leaves Home as the current Bgm.
            player.Play(Ok);
            EngineLoop.RunFrames(2);
            Assert.Equal(("BgmHome", Home), (music.clip.name, player.GetCurrent(AudioCategories.Bgm)));

            player.Stop(AudioCategories.Bgm);
            Assert.Equal((false, null), (music.isPlaying, player.GetCurrent(AudioCategories.Bgm)));
        }

        [Fact]
        public void StoppingDropsMusicStillLoadingAndPlayingAloneStopsTheMusic()
        {
            var (player, music) = Player();
            player.Play(Title);
            // The music is stopped before its clip has loaded, so it must not start once the clip
            // arrives.
            player.Stop(AudioCategories.Bgm);
            EngineLoop.RunFrames(2);
            Assert.False(music.isPlaying);

            player.Play(Home);
            EngineLoop.RunFrames(2);
            // Playing a sound effect exclusively stops the music at once, without waiting for a
            // frame.
            player.PlayExclusive(Ok);
            Assert.Equal((false, null), (music.isPlaying, player.GetCurrent(AudioCategories.Bgm)));
        }

        [Fact]
        public void FadeOutSilencesTheMusicOverGameTime()
        {
            var (player, music) = Player();
            player.Play(Title);
            EngineLoop.RunFrames(2);
            var fade = player.FadeOut(AudioCategories.Bgm, TimeSpan.FromSeconds(1));
            // At 1/30 s a frame, 15 frames is half of the one-second fade, so the volume is near
            // 0.5.
            EngineLoop.RunFrames(15);
            Assert.InRange(music.volume, 0.4f, 0.6f);
            Assert.False(fade.IsCompleted);
            EngineLoop.RunFrames(20);
            // After 35 frames the fade is complete at volume 0, but the source is still playing,
            // silently.
            Assert.Equal((0f, true, true), (music.volume, music.isPlaying, fade.IsCompleted));

            // Asking for the faded music again brings it back.
            player.Play(Title);
            Assert.Equal(1f, music.volume);
        }
    }
}
