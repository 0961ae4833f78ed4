/*
 * Checks the drawing side of the game through its own components. Strokes become splines, and the
 * splines are cut into bent mesh pieces with colliders. It also covers the length and ink limits,
 * the mirrored legs built from a stroke, and legs breaking on contact. The static helpers assemble
 * the scene pieces each test needs: a spline pool, the AB-test flags, a full drawing rig and
 * counted events. Pool must run before any GetNewSpline call, since the spline, bender and
 * collider prefabs come from it. AB must finish before MenuScene is built from its assets.
 */
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class DrawingTests : EngineTest
    {
        /// <summary>
        /// Touch writes both the EasyTouch gesture and Input.mousePosition, so each test starts
        /// with EasyTouch cleared and the mouse back at the origin.
        /// </summary>
        public DrawingTests() { EasyTouch.Clear(); Input.mousePosition = Vector3.zero; }

        // The AB-test flags as the boot scene leaves them (all off), instance set a frame after Start.
        static Host.Assets AB()
        {
            // The handler's statics outlive a test; clearing them makes the new handler initialise
            // again, so RunUntil really waits for it (at most 10 frames) instead of passing at
            // once.
            ABTestHandler.isInit = false;
            ABTestHandler.instance = null;
            var assets = new Host.Assets();
            Engine.Build(() => assets.Add<ABTestHandler>(new GameObject("ab")));
            Engine.RunUntil(() => ABTestHandler.isInit, 10);
            return assets;
        }

        // A flat piece one unit long on x, 0.2 high on y, as the leg pieces are modelled.
        static Mesh Ribbon()
        {
            // Vertex 2 is the top of the start end (-0.5, 0.1) and vertex 1 the bottom of the far
            // end (0.5, -0.1); the bending test follows these two to find where each bent piece
            // begins and ends.
            var m = new Mesh
            {
                vertices = new[] { new Vector3(-0.5f, -0.1f, 0), new Vector3(0.5f, -0.1f, 0), new Vector3(-0.5f, 0.1f, 0), new Vector3(0.5f, 0.1f, 0) },
                triangles = new[] { 0, 2, 1, 1, 2, 3 },
            };
            // Bounds are computed from the vertices just set, so the piece measures one unit on x;
            // the piece counts asserted later follow that length.
            m.RecalculateBounds();
            return m;
        }

        static GameObject Piece(string name) => Engine.Asset(() =>
        {
            var g = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            g.GetComponent<MeshFilter>().sharedMesh = Ribbon();
            // Each piece's material carries the piece's name, which lets a test read back the
            // order in which pieces were placed.
            g.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = name };
            return g;
        });

        static AAPoolManager Pool()
        {
            // The three prefabs are stored as assets and written into the pool's private fields by
            // name; every GetNewSpline call in these tests draws on them.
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
            // Nodes are added with a zero direction; SmoothAll then fills in the directions so the
            // curves pass through every node smoothly.
            foreach (var p in points) spline.AddNode(new SplineNode(p, Vector3.zero));
            spline.GetComponent<SplineSmoother>().SmoothAll();
            return spline;
        }

        /// <summary>
        /// Vectors are compared by the length of their difference, 0.02 units by default, so small
        /// floating error from sampling still passes.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) =>
            Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

        [Fact]
        public void SmoothedSplinePassesThroughNodesAndSamplesByDistance()
        {
            // Three collinear nodes two units apart give two curves and a length of 4. Sampling at
            // 9, past the end, is expected to clamp to the last node.
            var spline = Through(Pool().GetNewSpline(null), new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(4, 0, 0));
            Assert.Equal(2, spline.curves.Count);
            Assert.InRange(spline.Length, 3.99f, 4.01f);
            Near(new Vector3(1, 0, 0), spline.GetSampleAtDistance(1f).location);
            Near(new Vector3(3, 0, 0), spline.GetSampleAtDistance(3f).location);
            Near(new Vector3(4, 0, 0), spline.GetSampleAtDistance(9f).location);
            Near(Vector3.right, spline.GetSampleAtDistance(2f).tangent);

            // A bend: the curve still meets every node, and turns there without a kink.
            spline.nodes[2].Position = new Vector3(2, 0, 2);
            // After a node moves, the directions must be smoothed again before sampling; without
            // this the curves would keep their old shape.
            spline.GetComponent<SplineSmoother>().SmoothAll();
            // The first curve's length is the distance at which the middle node (2,0,0) lies. The
            // tangent just before and just after it must match the same diagonal, which is what
            // "no kink" means here.
            float corner = spline.curves[0].Length;
            Near(new Vector3(2, 0, 0), spline.GetSampleAtDistance(corner).location);
            Near(new Vector3(1, 0, 1).normalized, spline.GetSampleAtDistance(corner - 0.001f).tangent, 0.05f);
            Near(new Vector3(1, 0, 1).normalized, spline.GetSampleAtDistance(corner + 0.001f).tangent, 0.05f);
            Near(new Vector3(2, 0, 2), spline.GetSampleAtDistance(spline.Length).location);

            var copy = Pool().GetNewSpline(null);
            // The copy must keep its own nodes. Removing a node from the source afterwards leaves
            // the copy with 3 nodes, while the source drops to one curve.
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
            // The collider layer is given as a mask, bit 9 set, and the colliders are expected to
            // end up on layer 9 itself.
            mas.layerForColliders = 1 << 9;
            mas.tagForCollider = "Arm";

            // Two pieces in ORDER mode are expected to alternate a, b, a, b along the spline.
            var skin = new ElementSkinUpgrade { armsGameObjects = new List<GameObject> { Piece("a"), Piece("b") }, prefabOrder = PREFAB_MODE.ORDER, armScale = Vector3.one };
            var level = Inspector.Asset<GlobalPlayerPrefsInt>("armLevel");
            // With the level at 0, GetCurrent on a one-entry pack returns this skin.
            level.value = 0;
            var pack = Inspector.Asset<ArmUpgradePack>("arms").Set("list", new List<ElementSkinUpgrade> { skin }).Set("level", level);
            mas.UpdateSkin(pack.GetCurrent());
            mas.FastInit();

            var benders = spline.GetComponentsInChildren<MeshBender>();
            // One piece is expected per started unit of length, minus one; a length of 4.2, for
            // example, gives CeilToInt(4.2) - 1 = 4. Take(expected) trims the a, b, a, b pattern
            // to that count.
            int expected = Mathf.CeilToInt(spline.Length) - 1;
            Assert.Equal(expected, benders.Length);
            Assert.Equal(new[] { "a", "b", "a", "b" }.Take(expected), benders.Select(b => b.GetComponent<MeshRenderer>().sharedMaterial.name));
            for (int i = 0; i < benders.Length; i++)
            {
                var v = benders[i].result.vertices;
                // Piece i is expected to span the distance from i to i + 1 along the spline, with
                // its vertices moved onto the samples taken there.
                var start = spline.GetSampleAtDistance(i);
                var end = spline.GetSampleAtDistance(i + 1);
                Near(start.location + Vector3.up * 0.1f, v[2]);
                Near(end.location - Vector3.up * 0.1f, v[1]);
                Assert.Same(benders[i].result, benders[i].GetComponent<MeshFilter>().sharedMesh);
            }

            var colliders = spline.GetComponentsInChildren<SplineMeshColliderContainer>();
            Assert.Equal(Enumerable.Range(0, expected), colliders.Select(c => c.id));
            Assert.All(colliders, c => Assert.Equal((9, "Arm"), (c.gameObject.layer, c.gameObject.tag)));
            // The collider meshes are empty right after FastInit and are only filled after a frame
            // has run.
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
            // A straight spline of length 5 with a one-unit piece gives CeilToInt(5) - 1 = 4
            // pieces.
            mas.FastInit();
            Engine.Step();
            var first = spline.GetComponentsInChildren<MeshBender>();
            Assert.Equal(4, first.Length);

            // Moving the end node to x = 3 shortens the spline to 3, so the next FastInit should
            // give CeilToInt(3) - 1 = 2 pieces.
            spline.nodes[1].Position = new Vector3(3, 0, 0);
            spline.GetComponent<SplineSmoother>().SmoothAll();
            mas.FastInit();
            Engine.Step();
            // The == null check uses Unity's object equality, which is true for destroyed objects
            // even though the C# references in the array remain.
            Assert.All(first, b => Assert.True(b == null));
            var second = spline.GetComponentsInChildren<MeshBender>();
            Assert.Equal(2, second.Length);

            var broken = spline.GetComponentsInChildren<SplineMeshColliderContainer>()[1];
            var mesh = second[1].result;
            // Destroying the second collider object is expected to destroy that piece's bent mesh
            // as well. The bender object itself and the first piece's mesh stay.
            mas.DestroySharedMeshAndCollider(broken.gameObject);
            Engine.Step();
            Assert.True(broken == null && mesh == null);
            Assert.True(second[0].result != null && second[1] != null);

            // Called with 0, this is expected to remove every bender still on the spline.
            mas.DestroyObjects(0);
            Engine.Step();
            Assert.Empty(spline.GetComponentsInChildren<MeshBender>());
        }

        // A leg piece half a unit long.
        static GameObject Half(string name) => Engine.Asset(() =>
        {
            // The piece has only two vertices and no triangles; it exists for its bounds, half a
            // unit long on x, which set the piece spacing to 0.5.
            var g = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            var m = new Mesh { vertices = new[] { new Vector3(-0.25f, -0.1f, 0), new Vector3(0.25f, 0.1f, 0) } };
            m.RecalculateBounds();
            g.GetComponent<MeshFilter>().sharedMesh = m;
            return g;
        });

        static AAGameEvent Counted(string name, Dictionary<string, int> counts)
        {
            // Each event asset is paired with a listener whose response adds one to counts[name];
            // the count starts at 0 so a missing raise shows as 0.
            var ev = Inspector.Asset<AAGameEvent>(name);
            counts[name] = 0;
            var response = new UnityEvent();
            response.AddListener(() => counts[name]++);
            Engine.Build(() => new GameObject(name).AddComponent<AAGameEventListener>().Set("soGameEvent", ev).Set("response", response));
            return ev;
        }

        // The drawing plane 6x6 facing a perspective camera 10 units in front of it, on layer 8.
        (AALineDrawingExtrusion ex, Dictionary<string, int> counts, List<Vector3> noInk, Host.Assets ab) Drawing(float maxLength = 10f, float ink = 1f)
        {
            var counts = new Dictionary<string, int>();
            // The event order created, start, stop, drawing matches the indices 0 to 3 wired into
            // the extrusion below.
            var events = new[] { "created", "start", "stop", "drawing" }.Select(n => Counted(n, counts)).ToArray();
            var noInkEvent = Inspector.Asset<AAGameEventVector3>("noInk");
            var noInk = new List<Vector3>();
            var inkValue = Inspector.Asset<GlobalFloat>("ink");
            inkValue.value = ink;
            var level = Inspector.Asset<GlobalPlayerPrefsInt>("armLevel");
            var pack = Inspector.Asset<ArmUpgradePack>("arms").Set("level", level)
                .Set("list", new List<ElementSkinUpgrade> { new ElementSkinUpgrade { armsGameObjects = new List<GameObject> { Half("leg") }, armScale = Vector3.one } });
            // The pool's return value is unused, but the pool must exist for the extrusion's
            // spline to get its pieces.
            Pool();
            // The AB assets must be ready before MenuScene.Build reads them inside the build
            // below.
            var ab = AB();
            AALineDrawingExtrusion ex = null;
            Engine.Build(() =>
            {
                Host.MenuScene.Build(ab);   // the stroke's end shows a message on the menu
                var response = new UnityEvent<Vector3>();
                response.AddListener(noInk.Add);
                new GameObject("noInk").AddComponent<AAGameEventListenerVector3>().Set("soGameEvent", noInkEvent).Set("response", response);
                var cam = new GameObject("cam").AddComponent<Camera>();
                // The camera sits 10 units in front of the plane's centre (0,2,0). The plane is
                // rotated -90 degrees on x, so its thin 6 by 6 box faces the camera and catches
                // the screen rays.
                cam.transform.position = new Vector3(0, 2, -10);
                var plane = new GameObject("plane").transform;
                plane.gameObject.layer = 8;
                plane.position = new Vector3(0, 2, 0);
                plane.rotation = Quaternion.Euler(-90, 0, 0);
                var box = plane.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(6, 0.01f, 6);
                var root = new GameObject("drawing");
                var spline = new GameObject("spline", typeof(Spline), typeof(SplineSmoother), typeof(MeshAlongSplineV2));
                spline.transform.SetParent(root.transform);
                var line = new GameObject("line", typeof(LineRenderer));
                line.transform.SetParent(root.transform);
                ex = root.AddComponent<AALineDrawingExtrusion>();
                ex.camera = cam; ex.spline = spline.GetComponent<Spline>(); ex.meshAlongSpline = spline.GetComponent<MeshAlongSplineV2>();
                ex.lineRenderer = line.GetComponent<LineRenderer>(); ex.drawingPlane = plane; ex.planeCollider = box;
                // duplicateSpline is on, so the finished stroke is handed over as a spline of its
                // own, the one the created callback receives.
                ex.maxLineLength = maxLength; ex.levelOneLineLength = 1f; ex.levelMaxLineLength = 10f; ex.duplicateSpline = true;
                ex.Set("armUpgradePack", pack).Set("ink_value_to_use", inkValue).Set("meshCreatedEvent", events[0]).Set("startDrawingEvent", events[1])
                    .Set("stopDrawingEvent", events[2]).Set("drawingEvent", events[3]).Set("drawingPointWithoutInkEvent", noInkEvent);
            });
            // The extrusion only reacts to touches after StartDrawing.
            ex.StartDrawing();
            return (ex, counts, noInk, ab);
        }

        static void Touch(string phase, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            // The same screen position is given to both the mouse and the gesture, since either
            // may be read when a point is projected.
            var g = new Gesture { position = new Vector2(x, y) };
            if (phase == "start") EasyTouch.RaiseTouchStart(g);
            else if (phase == "swipe") EasyTouch.RaiseSwipe(g);
            else EasyTouch.RaiseTouchUp(g);
        }

        [Fact]
        public void StrokeAcrossThePlaneBecomesABentSplineHandedToTheCallback()
        {
            var (ex, counts, _, _) = Drawing();
            Spline made = null;
            ex.SetMeshCreatedCallback(s => made = s);

            Touch("start", 540, 960);
            // Of the five swipes, the one at (3000, 2500) is expected to miss the plane. That
            // leaves four drawing events and five points: the start plus four swipes.
            foreach (var (x, y) in new[] { (600f, 1000f), (700f, 1100f), (800f, 1150f), (3000f, 2500f), (900f, 1100f) }) Touch("swipe", x, y);
            Assert.Equal(new Dictionary<string, int> { ["created"] = 0, ["start"] = 1, ["stop"] = 0, ["drawing"] = 4 }, counts);
            Assert.Equal(5, ex.pointList.Count);
            // The start touch at (540, 960) is expected to land on the plane's centre.
            Near(new Vector3(0, 2, 0), ex.pointList[0]);
            Assert.All(ex.pointList, p => Assert.InRange(p.x, -3f, 3f));

            Touch("up", 900, 1100);
            Assert.Equal(new Dictionary<string, int> { ["created"] = 1, ["start"] = 1, ["stop"] = 1, ["drawing"] = 4 }, counts);
            Assert.NotNull(made);
            Assert.Equal(5, made.nodes.Count);
            for (int i = 0; i < 5; i++)
                Near(ex.pointList[i] + Vector3.back * ex.meshNormalShift, made.transform.TransformPoint(made.nodes[i].Position));
            var benders = made.GetComponentsInChildren<MeshBender>();
            // With half-unit pieces the count is CeilToInt(length / 0.5) - 1; a length of 4.4, for
            // example, gives 9 - 1 = 8.
            Assert.Equal(Mathf.CeilToInt(made.Length / 0.5f) - 1, benders.Length);
        }

        [Fact]
        public void AStrokeBecomesMirroredLegsOnTheHingeThatGrowAndANewStrokeReplacesThem()
        {
            var gm = RaceTests.Boot(1, out var assets);
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(RaceTests.Curve);
            var arm = gm.player.GetComponentInChildren<Arm>();
            var body = gm.player.GetComponent<Rigidbody>();
            Assert.Same(body, arm.hingeJoint.connectedBody);
            var right = arm.rightArmParent.GetComponentInChildren<Spline>();
            var left = arm.leftArmParent.GetComponentInChildren<Spline>();
            Assert.NotSame(right, left);
            // The left and right legs are separate splines that hold the same node positions.
            Assert.Equal(right.nodes.Select(n => n.Position), left.nodes.Select(n => n.Position));

            // Speed ratio: the farthest node from the first over the drawing plane's diagonal.
            var size = gm.lineDrawingExtrusion.planeCollider.bounds.size;
            float reach = right.nodes.Max(n => (n.Position - right.nodes[0].Position).magnitude);
            // The ratio divides the farthest node's distance from the first node by the diagonal
            // of the plane's x and y bounds. For example, a reach of 2 over a diagonal of 8 gives
            // 0.25, so the arm's mass is 1 + sqrt(0.25) = 1.5 and the body's is 1 + sqrt(1.25),
            // about 2.118.
            float ratio = reach / Mathf.Sqrt(size.x * size.x + size.y * size.y);
            Assert.Equal(ratio, gm.player.GetArmLengthRatio(), 3);
            Assert.Equal(1 + Mathf.Sqrt(ratio), arm.rigidBody.mass, 3);
            Assert.Equal(1 + Mathf.Sqrt(1 + ratio), body.mass, 3);

            // The pieces are hidden, then shown a few per frame.
            var pieces = arm.GetComponentsInChildren<MeshRenderer>(true);
            // Three frames in, some pieces are still hidden. After as many frames as there are
            // pieces, every piece is shown.
            Engine.Run(3);
            Assert.Contains(pieces, r => !r.gameObject.activeSelf);
            Engine.Run(pieces.Length);
            Assert.All(pieces, r => Assert.True(r.gameObject.activeSelf));

            RaceTests.Stroke((450, 850), (600, 1150), (700, 850));
            // The replaced arm is only destroyed after a frame, and the new arm follows the
            // three-point stroke.
            Engine.Step();
            Assert.True(arm == null);
            var second = gm.player.GetComponentInChildren<Arm>();
            Assert.Equal(3, second.rightArmParent.GetComponentInChildren<Spline>().nodes.Count);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ATapMakesNoSplineAndTheStrokeStopsAtTheLengthAndInkLimits()
        {
            var (ex, counts, noInk, _) = Drawing(maxLength: 2f);
            int made = 0;
            ex.SetMeshCreatedCallback(s => made++);

            // A start and an end on the same point make no spline and raise no stop or created
            // event.
            Touch("start", 540, 960);
            Touch("up", 540, 960);
            Assert.Equal((0, 0, 0), (made, counts["stop"], counts["created"]));

            // Past maxLineLength the last point is cut at the limit and the spline is made at once.
            Touch("start", 540, 960);
            Touch("swipe", 700, 960);
            Touch("swipe", 1000, 960);
            Assert.Equal((1, 1, false), (made, counts["stop"], ex.swipeDown));
            Near(ex.pointList[0] + Vector3.right * 2f, ex.pointList.Last());

            // With the incremental ink, points past the ink are reported, not drawn.
            ex.StopDrawing();
            var (ex2, _, noInk2, ab) = Drawing(maxLength: 10f, ink: 0f);
            // The incremental-ink flag is set after the rig is built; the swipes that follow are
            // what it must affect.
            ab.Get<GlobalBool>("_ABT_130_IncrementalInk").value = true;
            Touch("start", 540, 960);
            Touch("swipe", 700, 960);
            Touch("swipe", 800, 960);
            // With no ink, the list holds two points and one position reaches the second rig's
            // no-ink event. The first rig's list stays empty.
            Assert.Equal(2, ex2.pointList.Count);
            Assert.Single(noInk2);
            Assert.Empty(noInk);
        }

        [Fact]
        public void ArmContactBreaksTheLegFromTheContactToTheTip()
        {
            var pool = Pool();
            var piece = Half("leg");
            var parts = Inspector.Asset<AAGameEventListVector3>("parts");
            var right = Inspector.Asset<AAGameEventBool>("right");
            var left = Inspector.Asset<AAGameEventBool>("left");
            var broken = new List<Vector3>(); var rightRaised = new List<bool>(); int leftRaised = 0;
            Arm arm = null;
            AB();
            // Legs only register contacts while a game runs.
            var gm = Engine.Asset(() => new GameObject("gm").AddComponent<GameManager>());
            var started = Inspector.Asset<GlobalBool>("started");
            started.value = true;
            GameManager.instance = gm.Set("gameHasStartedGB", started);
            Engine.Build(() =>
            {
                arm = new GameObject("arm", typeof(Rigidbody), typeof(HingeJoint)).AddComponent<Arm>();
                arm.rightArmParent = new GameObject("right").transform; arm.rightArmParent.SetParent(arm.transform);
                arm.leftArmParent = new GameObject("left").transform; arm.leftArmParent.SetParent(arm.transform);
                arm.onDestroyArmParts = parts; arm.rightArmPartsDestroyed = right; arm.leftArmPartsDestroyed = left;
                var r1 = new UnityEvent<List<Vector3>>(); r1.AddListener(broken.AddRange);
                new GameObject("l1").AddComponent<AAGameEventLIstenerListVector3>().Set("soGameEvent", parts).Set("response", r1);
                var r2 = new UnityEvent<bool>(); r2.AddListener(rightRaised.Add);
                new GameObject("l2").AddComponent<AAGameEventListenerBool>().Set("soGameEvent", right).Set("response", r2);
                var r3 = new UnityEvent<bool>(); r3.AddListener(b => leftRaised++);
                new GameObject("l3").AddComponent<AAGameEventListenerBool>().Set("soGameEvent", left).Set("response", r3);
            });
            List<Collider> Leg(Transform parent, float side)
            {
                var s = pool.GetNewSpline(parent);
                s.AddNode(new SplineNode(Vector3.zero, Vector3.zero));
                // A leg of length 2.2 with half-unit pieces gives CeilToInt(4.4) - 1 = 4 pieces.
                // The left leg mirrors this toward negative x.
                s.AddNode(new SplineNode(new Vector3(side * 2.2f, 0, 0), Vector3.zero));
                s.GetComponent<SplineSmoother>().SmoothAll();
                var m = s.GetComponent<MeshAlongSplineV2>();
                m.meshPrefab = new List<GameObject> { piece };
                m.FastInit();
                Engine.Step();
                return s.GetComponentsInChildren<MeshCollider>().Cast<Collider>().ToList();
            }
            var rightLeg = Leg(arm.rightArmParent, 1);
            var leftLeg = Leg(arm.leftArmParent, -1);
            Assert.Equal((4, 4), (rightLeg.Count, leftLeg.Count));
            arm.InitColliders(true, rightLeg, leftLeg);

            // The contact is sent as a message naming the right leg's second collider.
            // DestroyCollisionParts then acts on the contact recorded this way.
            Engine.SendMessage(arm.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { thisCollider = rightLeg[1] } } });
            arm.DestroyCollisionParts(true);
            Engine.Step();
            // Breaking runs from the touched piece to the tip: pieces 1 to 3, whose centres lie at
            // 0.25 + 0.5 × i, which gives 0.75, 1.25 and 1.75.
            Assert.Equal(new[] { 0.75f, 1.25f, 1.75f }, broken.Select(p => (float)System.Math.Round(p.x, 2)));
            Assert.Equal(new[] { true }, rightRaised);
            Assert.Equal(0, leftRaised);
            // Only the right leg's first piece keeps its collider; the left leg keeps all four.
            Assert.Equal((1, 4), (rightLeg.Count(c => c != null), leftLeg.Count(c => c != null)));
            Assert.Equal(5, arm.GetArmsLength());

            // With the contact already used, a second call raises the right-leg event no more.
            arm.DestroyCollisionParts(true);
            Assert.Single(rightRaised);
        }
    }
}
