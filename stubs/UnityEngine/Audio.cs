// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioSource): sources keep their clip, volume and playing state; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>A looping clip plays until stopped; any other clip ends at once, as nothing is heard.</summary>
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null && loop; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { isPlaying = false; }
    }
}
