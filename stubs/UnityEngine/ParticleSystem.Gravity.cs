// Stand-in for ParticleSystem's (obsolete) gravityModifier: kept as state.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public float gravityModifier;
    }
}
