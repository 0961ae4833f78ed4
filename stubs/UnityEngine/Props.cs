// Stand-in for the engine's spring joint and sphere collider (the level props and the robot's
// feet): their values kept as state, no simulation.
namespace UnityEngine
{
    public partial class SpringJoint : Joint
    {
        public float spring = 10f, damper = 0.2f;
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (radius * 2f * transform.lossyScale.x));
    }
}
