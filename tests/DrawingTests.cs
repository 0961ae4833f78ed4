using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DrawingTests : EngineTest
    {
        // A flat piece one unit long on x, 0.2 high on y, as the leg pieces are modelled.
        static Mesh Ribbon()
        {
            var m = new Mesh
            {
                vertices = new[] { new Vector3(-0.5f, -0.1f, 0), new Vector3(0.5f, -0.1f, 0), new Vector3(-0.5f, 0.1f, 0), new Vector3(0.5f, 0.1f, 0) },
                triangles = new[] { 0, 2, 1, 1, 2, 3 },
            };
            m.RecalculateBounds();
            return m;
        }

        static GameObject Piece(string name) => Engine.Asset(() =>
        {
            var g = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            g.GetComponent<MeshFilter>().sharedMesh = Ribbon();
            g.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = name };
            return g;
        });

        static AAPoolManager Pool()
        {
            var bender = Engine.Asset(() => new GameObject("bender", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshBender)).GetComponent<MeshBender>());
            var collider = Engine.Asset(() => new GameObject("collider", typeof(MeshCollider), typeof(SplineMeshColliderContainer)).GetComponent<SplineMeshColliderContainer>());
            var spline = Engine.Asset(() => new GameObject("spline", typeof(Spline), typeof(SplineSmoother), typeof(MeshAlongSplineV2)).GetComponent<Spline>());
            AAPoolManager pool = null;
            Engine.Build(() => pool = new GameObject("pool").AddComponent<AAPoolManager>()
                .Set("meshBenderPrefab", bender).Set("meshColliderPrefab", collider).Set("splinePrefab", spline));
            return pool;
        }

        static Spline Through(Spline spline, params Vector3[] points)
        {
            foreach (var p in points) spline.AddNode(new SplineNode(p, Vector3.zero));
            spline.GetComponent<SplineSmoother>().SmoothAll();
            return spline;
        }

        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) =>
            Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

        [Fact]
        public void SmoothedSplinePassesThroughNodesAndSamplesByDistance()
        {
            var spline = Through(Pool().GetNewSpline(null), new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(4, 0, 0));
            Assert.Equal(2, spline.curves.Count);
            Assert.InRange(spline.Length, 3.99f, 4.01f);
            Near(new Vector3(1, 0, 0), spline.GetSampleAtDistance(1f).location);
            Near(new Vector3(3, 0, 0), spline.GetSampleAtDistance(3f).location);
            Near(new Vector3(4, 0, 0), spline.GetSampleAtDistance(9f).location);
            Near(Vector3.right, spline.GetSampleAtDistance(2f).tangent);

            // A bend: the curve still meets every node, and turns there without a kink.
            spline.nodes[2].Position = new Vector3(2, 0, 2);
            spline.GetComponent<SplineSmoother>().SmoothAll();
            float corner = spline.curves[0].Length;
            Near(new Vector3(2, 0, 0), spline.GetSampleAtDistance(corner).location);
            Near(new Vector3(1, 0, 1).normalized, spline.GetSampleAtDistance(corner - 0.001f).tangent, 0.05f);
            Near(new Vector3(1, 0, 1).normalized, spline.GetSampleAtDistance(corner + 0.001f).tangent, 0.05f);
            Near(new Vector3(2, 0, 2), spline.GetSampleAtDistance(spline.Length).location);

            var copy = Pool().GetNewSpline(null);
            copy.CopySpline(spline);
            spline.RemoveNode(spline.nodes.Last());
            Assert.Equal((3, 1), (copy.nodes.Count, spline.curves.Count));
            Assert.NotSame(spline.nodes[0], copy.nodes[0]);
        }

        [Fact]
        public void MeshAlongSplineBendsSkinPiecesAlongTheSplineAndFeedsColliders()
        {
            var pool = Pool();
            var spline = Through(pool.GetNewSpline(null), new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 2));
            var mas = spline.GetComponent<MeshAlongSplineV2>();
            mas.layerForColliders = 1 << 9;
            mas.tagForCollider = "Arm";

            var skin = new ElementSkinUpgrade { armsGameObjects = new List<GameObject> { Piece("a"), Piece("b") }, prefabOrder = PREFAB_MODE.ORDER, armScale = Vector3.one };
            var level = Inspector.Asset<GlobalPlayerPrefsInt>("armLevel");
            level.value = 0;
            var pack = Inspector.Asset<ArmUpgradePack>("arms").Set("list", new List<ElementSkinUpgrade> { skin }).Set("level", level);
            mas.UpdateSkin(pack.GetCurrent());
            mas.FastInit();

            var benders = spline.GetComponentsInChildren<MeshBender>();
            int expected = Mathf.CeilToInt(spline.Length) - 1;
            Assert.Equal(expected, benders.Length);
            Assert.Equal(new[] { "a", "b", "a", "b" }.Take(expected), benders.Select(b => b.GetComponent<MeshRenderer>().sharedMaterial.name));
            for (int i = 0; i < benders.Length; i++)
            {
                var v = benders[i].result.vertices;
                var start = spline.GetSampleAtDistance(i);
                var end = spline.GetSampleAtDistance(i + 1);
                Near(start.location + Vector3.up * 0.1f, v[2]);
                Near(end.location - Vector3.up * 0.1f, v[1]);
                Assert.Same(benders[i].result, benders[i].GetComponent<MeshFilter>().sharedMesh);
            }

            var colliders = spline.GetComponentsInChildren<SplineMeshColliderContainer>();
            Assert.Equal(Enumerable.Range(0, expected), colliders.Select(c => c.id));
            Assert.All(colliders, c => Assert.Equal((9, "Arm"), (c.gameObject.layer, c.gameObject.tag)));
            Assert.All(colliders, c => Assert.Null(c.sharedMesh));
            Engine.Step();
            Assert.Equal(benders.Select(b => b.result), colliders.Select(c => c.sharedMesh));
        }

        [Fact]
        public void RedrawReplacesThePiecesAndABrokenPieceLosesItsMeshAndCollider()
        {
            var pool = Pool();
            var spline = Through(pool.GetNewSpline(null), new Vector3(0, 0, 0), new Vector3(5, 0, 0));
            var mas = spline.GetComponent<MeshAlongSplineV2>();
            mas.meshPrefab = new List<GameObject> { Piece("a") };
            mas.FastInit();
            Engine.Step();
            var first = spline.GetComponentsInChildren<MeshBender>();
            Assert.Equal(4, first.Length);

            spline.nodes[1].Position = new Vector3(3, 0, 0);
            spline.GetComponent<SplineSmoother>().SmoothAll();
            mas.FastInit();
            Engine.Step();
            Assert.All(first, b => Assert.True(b == null));
            var second = spline.GetComponentsInChildren<MeshBender>();
            Assert.Equal(2, second.Length);

            var broken = spline.GetComponentsInChildren<SplineMeshColliderContainer>()[1];
            var mesh = second[1].result;
            mas.DestroySharedMeshAndCollider(broken.gameObject);
            Engine.Step();
            Assert.True(broken == null && mesh == null);
            Assert.True(second[0].result != null && second[1] != null);

            mas.DestroyObjects(0);
            Engine.Step();
            Assert.Empty(spline.GetComponentsInChildren<MeshBender>());
        }
    }
}
