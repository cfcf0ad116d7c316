// Stand-in for the Unity engine's audio types, written from the game's callers (no engine source). Nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        bool playing, paused;
        float start, pausedFor; // start: Time.time at which playback began, moved on by paused time

        public bool isPlaying => playing && !paused && clip != null && (loop || Time.time - start < clip.length);
        public void Play() { playing = clip != null; paused = false; start = Time.time; }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedFor = Time.time - start; } }
        public void UnPause() { if (paused) { paused = false; start = Time.time - pausedFor; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
