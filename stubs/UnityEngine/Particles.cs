// Stand-in for Unity's ParticleSystem: no particles, only the state the game reads back.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public int emitted { get; private set; }
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Clear() => emitted = 0;
        public void Emit(int count) => emitted += count;
        public void Emit(EmitParams emitParams, int count) => emitted += count;

        public partial struct EmitParams
        {
            public Vector3 position, velocity;
            public Color32 startColor;
            public float startSize, startLifetime;
        }
    }
}
