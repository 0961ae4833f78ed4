// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): no sound card; a source
// keeps its settings and records the clips it played (a one-shot also printed).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { played.Add(clip); Debug.Log("[audio] " + clip?.name); }
    }

    public static partial class AudioListener
    {
        public static float volume = 1f;
    }
}
