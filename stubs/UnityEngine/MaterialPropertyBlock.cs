// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer material overrides; none is set here.
namespace UnityEngine
{
    public sealed partial class MaterialPropertyBlock { }
}
