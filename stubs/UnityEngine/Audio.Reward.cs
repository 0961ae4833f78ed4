// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener) as plain state: nothing is
// heard. The sound manager that the AlleRen diamonds call sets volumes and stops sources.
namespace UnityEngine
{
    public partial class AudioClip : Object { }

    public partial class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Stop() => isPlaying = false;
    }

    public static partial class AudioListener
    {
        public static float volume = 1f;
    }
}
