// Stand-in for Unity's ParticleSystemRenderer: a renderer whose materials are kept as data.
namespace UnityEngine
{
    public partial class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial;
    }
}
