// Stand-in for Unity's ParticleSystem: no particles, only the state the game reads back. Its
// modules are views on the system, as in Unity: a value set through a copy reaches the system.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emitted { get; private set; }
        public Color startColor = Color.white;
        float startDelay, rateOverTime = 10f;

        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Clear() => emitted = 0;
        public void Clear(bool withChildren) => Clear();
        public bool IsAlive() => isPlaying;
        public void Emit(EmitParams emitParams, int count) => emitted += count;

        public MainModule main => new MainModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };

        public partial struct MainModule
        {
            internal ParticleSystem system;
            public float startDelayMultiplier { get => system.startDelay; set => system.startDelay = value; }
        }

        public partial struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTimeMultiplier { get => system.rateOverTime; set => system.rateOverTime = value; }
        }

        public partial struct EmitParams
        {
            public Vector3 position;
        }
    }
}
