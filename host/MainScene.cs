// The main scene (build index 3), loaded and reloaded for every level, as the game's main scene
// held it: the GameManager with its references, the event handler and the listeners wiring the SO
// events to their targets, the drawing plane and its camera, the race camera, the pool manager,
// and the prefabs (player, opponent, arm, spline, opponent leg shapes, two
// levels made of portions with checkpoints, coins and a finishing line) that the GameManager
// instantiates. Tuning values that the assets held are set here.
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.TestApp;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Shared state for the main scene. Register must run before the scene is built: it stores the
    /// assets, makes the prefabs and level lists, and hands Build to SceneManager under index 3 and
    /// the name "Main". Build then reads assets, playerPrefab and opponentPrefab for every object
    /// it makes. The builder helpers (Child, Box, Flag, Portion, Coin, Level, Response, On) are
    /// internal or public so that other host classes can build with the same conventions.
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// Length of every level portion along x. Each portion starts at x=0 and has its end marker
        /// and PortionEnd at x=20 and its ground box centred at x=10. A finish portion also has its
        /// finishing line at x=16 and its LOOKAT at x=18. A level of three portions therefore spans
        /// 60 units.
        /// </summary>
        public const float PortionLength = 20f;
        /// <summary>
        /// Set by Register and read by every builder and lambda below. It is null until Register
        /// has run.
        /// </summary>
        static Assets assets;
        static GameObject playerPrefab, opponentPrefab;
        static AAPoolManager poolPrefabsHolder;

        /// <summary>Makes the prefabs and the level lists, and lists the scene.</summary>
        public static void Register(Assets a)
        {
            // Stored first, because Tuning and every builder that follows fetch their assets from
            // this field.
            assets = a;
            // Clears the cached coin prefab. Otherwise a second Register would reuse a coin whose
            // event was fetched from the earlier assets, since Coin only builds when the field is
            // null.
            coin = null;
            Tuning();
            // The 0.5 x 0.3 x 0.3 leg piece. It is shared by the first arm upgrade entry and both
            // opponent leg shapes.
            var leg = Piece("Leg piece", new Vector3(0.5f, 0.3f, 0.3f));
            var pack = assets.Get<ArmUpgradePack>("ArmUpgradePack");
            // An entry an arms level (the list wraps round): a blank placeholder piece, a bigger scale each.
            var entries = new List<ElementSkinUpgrade>();
            // Worked through: i=0 reuses leg at scale 1.0, i=1 makes "Leg piece 1" at 1.1, i=2
            // makes "Leg piece 2" at 1.2, and i=3 makes "Leg piece 3" at 1.3. Because i / 10f is
            // float division, the steps are tenths and not zero.
            for (int i = 0; i < 4; i++)
                entries.Add(new ElementSkinUpgrade { armsGameObjects = new List<GameObject> { i == 0 ? leg : Piece("Leg piece " + i, new Vector3(0.5f, 0.3f, 0.3f)) }, armScale = Vector3.one * (1f + i / 10f) });
            // The entries and the PlayerPrefs-backed upgrade level are written into the pack's
            // fields by name through Assets.Set, not through public members.
            Assets.Set(pack, "list", entries);
            Assets.Set(pack, "level", assets.Get<GlobalPlayerPrefsInt>("armUpgradeLevel"));

            // The arm prefab shared by the player and the opponent. The Arm component gets the
            // Rigidbody and HingeJoint created with its own object. Roll later reads the hinge's
            // motor to move the racer.
            var arm = Engine.Asset(() =>
            {
                var go = new GameObject("Arm", typeof(Rigidbody), typeof(HingeJoint));
                var a2 = assets.Add<Arm>(go);
                a2.rigidBody = go.GetComponent<Rigidbody>();
                a2.hingeJoint = go.GetComponent<HingeJoint>();
                // Each leg hangs on its own pivot; the left pivot is turned half a turn: the mirror.
                a2.rightArmParent = Child(Child(go, "right pivot"), "right").transform;
                var leftPivot = Child(go, "left pivot");
                leftPivot.transform.localRotation = Quaternion.Euler(0, 0, 180);
                a2.leftArmParent = Child(leftPivot, "left").transform;
                // The arm's parts event is the shared asset, so the arms of both racers raise the
                // same event.
                a2.onDestroyArmParts = assets.Get<AAGameEventListVector3>("onDestroyArmParts");
                return a2;
            });
            // The player prefab, which keeps its last checkpoint in the global "lastCheckPoint".
            playerPrefab = Engine.Asset(() => Racer<Player>("Player", arm, "lastCheckPoint").gameObject);
            // Two opponent leg shapes, 2.4 and 3.2 long. Both are tagged "flat", the same string
            // that Tuning stores in PORTION_FEATURE.
            var shapes = new[] { Shape(leg, "flat", 2.4f), Shape(leg, "flat", 3.2f) };
            opponentPrefab = Engine.Asset(() =>
            {
                // The opponent keeps its own checkpoint global, "lastCheckPointOpponent", apart
                // from the player's.
                var o = Racer<Opponent>("Opponent", arm, "lastCheckPointOpponent");
                o.armShapesPrefabs = shapes;
                // The nickname Text sits on its own child and is written into the private field
                // textNickname.
                var nick = Child(o.gameObject, "Nickname").AddComponent<Text>();
                Assets.Set(o, "textNickname", nick);
                // No renderer is added to the racer's root, and Body is its first child, so this
                // finds Body's MeshRenderer from Racer.
                o.myRenderer = o.GetComponentInChildren<Renderer>();
                return o.gameObject;
            });

            // Three portion kinds. Start has no extras, Middle has a checkpoint and coins, and
            // Finish has the finishing line and flag.
            var start = Portion("Start", false, false, false);
            var middle = Portion("Middle", true, true, false);
            var finish = Portion("Finish", false, false, true);
            var levels = assets.Get<LevelManager>("LevelManager");
            var list = new LEVELS();
            // Level 1 is Start, Middle, Finish, 60 units long. Level 2 repeats the same Middle
            // prefab, so it is 80 units long.
            list.levels.Add(Level("Level 1", start, middle, finish));
            list.levels.Add(Level("Level 2", start, middle, middle, finish));
            // Stored under the key "LEVEL MANAGER v1". A later Register replaces the list held
            // under that key.
            levels.dicLevels["LEVEL MANAGER v1"] = list;
            // These are called only after both levels are in the list, so they receive the
            // complete list.
            LevelObjects.Register(assets, list, start, middle, opponentPrefab);
            Props.Register(assets, list, start, finish, playerPrefab, opponentPrefab);
            QuestsScene.Register(assets);
            // Registered last, after every prefab Build hands to the GameManager exists.
            SceneManager.Register(3, "Main", Build);
        }

        /// <summary>
        /// Writes fixed tuning values into the shared global assets. The values are set on each
        /// Register, so whatever the assets held before is overwritten. screenRatioWidthHeight is
        /// 0.5625, which is 9/16. The win and lose speed ratio lists have four entries each.
        /// </summary>
        static void Tuning()
        {
            assets.Get<GlobalFloat>("gameScale").value = 1f;
            assets.Get<GlobalVector3>("opponentLevelShiftPosition").value = new Vector3(0, 0, 12);
            assets.Get<GlobalVector3>("velocityLimits").value = new Vector3(-8, 8, 8);
            assets.Get<GlobalListFloat>("minMaxRotVelocity").value = new List<float> { 150, 400 };
            assets.Get<GlobalListFloat>("minMaxRotForce").value = new List<float> { 500, 1500 };
            assets.Get<GlobalFloat>("armLerpRotation").value = 0.5f;
            assets.Get<GlobalInt>("speedUpArmDisplay").value = 2;
            assets.Get<GlobalFloat>("waitBeforArmBreaks").value = 3f;
            assets.Get<GlobalFloat>("drawingTimeScale").value = 0.3f;
            assets.Get<GlobalFloat>("WaitBeforeShowingTuto").value = 3f;
            assets.Get<GlobalFloat>("WaitBeforeChangingArms").value = 2f;
            assets.Get<GlobalFloat>("screenRatioWidthHeight").value = 0.5625f;
            assets.Get<GlobalListFloat>("speedRatioWinList").value = new List<float> { 1f, 1.05f, 1.1f, 1.15f };
            assets.Get<GlobalListFloat>("speedRatioLoseList").value = new List<float> { 1f, 0.9f, 0.8f, 0.7f };
            assets.Get<GlobalString>("tunnelGlobalString").value = "tunnel";
            assets.Get<GlobalString>("PORTION_FEATURE").value = "flat";
            assets.Get<GlobalInt>("changeColorFrequency").value = 5;
            // The main currency of the item catalogue (Resources "Data").
            var coins = ScriptableObject.CreateInstance<TalraTia.Tech.Items.Currency>();
            coins.name = "Coins";
            coins.id = 1;
            Resources.Register("Data/Coins", coins);
        }

        // ---- prefabs -------------------------------------------------------------------------

        internal static GameObject Child(GameObject parent, string name, Vector3 local = default)
        {
            // SetParent with worldPositionStays false makes the child take local coordinates. The
            // localPosition that follows (zero by default) then places it relative to the parent.
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = local;
            return go;
        }

        internal static Mesh Box(Vector3 size)
        {
            // The mesh has only two vertices at opposite corners and no triangles. After
            // RecalculateBounds its bounds are exactly size, centred on the origin. Example: size
            // (0.5, 0.3, 0.3) gives corners at ±(0.25, 0.15, 0.15).
            var m = new Mesh { vertices = new[] { -size / 2, size / 2 } };
            m.RecalculateBounds();
            return m;
        }

        /// <summary>
        /// A named object with a mesh filter and renderer whose mesh is a Box of the given size.
        /// </summary>
        static GameObject Piece(string name, Vector3 size) => Engine.Asset(() =>
        {
            var g = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            g.GetComponent<MeshFilter>().sharedMesh = Box(size);
            return g;
        });

        /// <summary>
        /// Builds the shared racer body for Player or Opponent. The racer gets a unit Body box
        /// tagged "Player", its checkpoint and lose-count globals, and its scene references.
        /// Because the field Sets after assets.Wire come later in order, they overwrite anything
        /// Wire assigns to the same names.
        /// </summary>
        static T Racer<T>(string name, Arm arm, string checkPoint) where T : PlayerBase
        {
            var go = new GameObject(name, typeof(Rigidbody));
            var body = Child(go, "Body");
            body.AddComponent<MeshFilter>().sharedMesh = Box(Vector3.one);
            body.AddComponent<MeshRenderer>();
            var box = body.AddComponent<BoxCollider>();
            // Roll looks for a collider with this tag when it picks the collider that touches
            // triggers.
            body.tag = "Player";
            T racer = go.AddComponent<T>();
            // Each racer has its own last checkpoint; the lose count is the GameManager's.
            Assets.Set(racer, "lastCheckPoint", assets.Get<GlobalVector3>(checkPoint));
            Assets.Set(racer, "totalLoseCount", assets.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel"));
            assets.Wire(racer);
            Assets.Set(racer, "rigidBody", go.GetComponent<Rigidbody>());
            Assets.Set(racer, "playerBody", body.transform);
            Assets.Set(racer, "armParent", Child(go, "Arm parent").transform);
            Assets.Set(racer, "emptyCollider", box);
            Assets.Set(racer, "armPrefab", arm);
            // Only the player gets the upgrade particles and the UpgradeScene setup. The opponent
            // skips this block.
            if (racer is Player p)
            {
                // Each particle field gets its own child, named after the field, that carries a
                // ParticleSystem. The ink upgrade is a bare child object.
                foreach (var f in new[] { "particleSpeedUpgrade", "particleOfflineEarningsUpgrade", "particleArmsUpgrade" })
                    Assets.Set(p, f, Child(go, f).AddComponent<ParticleSystem>());
                Assets.Set(p, "particleInkUpgrade", Child(go, "particleInkUpgrade"));
                UpgradeScene.PlayerPrefab(assets, p);
            }
            // The listeners the prefab carries, calling its own racer.
            On(go, assets.Get<AAGameEvent>("soUpdateEvent"), racer.DoUpdate);
            On(go, assets.Get<AAGameEvent>("raceIsStartedEvent"), racer.OnRaceStarted);
            On(go, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), racer.StopPlayer);
            On(go, assets.Get<AAGameEventBool>("leftArmPartsDestroyed"), racer.KillLeftShoe);
            On(go, assets.Get<AAGameEventBool>("rightArmPartsDestroyed"), racer.KillRightShoe);
            On(go, assets.Get<AAGameEvent>("onMainSceneWillBeReload"), racer.OnMainSceneWillBeReloaded);
            return racer;
        }

        // An opponent leg shape: a spline drawn from the origin, with the leg pieces bent along it.
        static ArmShape Shape(GameObject leg, string feature, float length) => Engine.Asset(() =>
        {
            var go = new GameObject("ArmShape " + length);
            var shape = assets.Add<ArmShape>(go);
            var s = Child(go, "spline");
            shape.spline = s.AddComponent<Spline>();
            s.AddComponent<SplineSmoother>();
            shape.meshAlongSpline = s.AddComponent<MeshAlongSplineV2>();
            shape.meshAlongSpline.meshPrefab = new List<GameObject> { leg };
            shape.meshAlongSpline.spline = shape.spline;
            // A layer mask with only LevelObjects.LegsLayer set, made by shifting 1 by that layer
            // number.
            shape.meshAlongSpline.layerForColliders = 1 << LevelObjects.LegsLayer;
            shape.spline.AddNode(new SplineNode(Vector3.zero, Vector3.zero));
            shape.spline.AddNode(new SplineNode(new Vector3(length * 0.6f, length * 0.4f, 0), Vector3.zero));
            shape.spline.AddNode(new SplineNode(new Vector3(length, 0, 0), Vector3.zero));
            // The feature is a new GlobalString instance made here, not a shared asset. Only its
            // value carries "flat".
            var f = ScriptableObject.CreateInstance<GlobalString>();
            f.value = feature;
            shape.portionFeatures = new[] { f };
            return shape;
        });

        /// <summary>
        /// A flag under parent at local. Its "cloth" child is the transform that gets animated,
        /// with rotationShowned at 90.
        /// </summary>
        internal static Flag Flag(GameObject parent, Vector3 local)
        {
            var go = Child(parent, "Flag", local);
            var flag = assets.Add<Flag>(go);
            flag.transformToAnimate = Child(go, "cloth").transform;
            flag.rotationShowned = 90f;
            return flag;
        }

        /// <summary>
        /// Builds a portion prefab along x from 0 to PortionLength. It has a 4-unit-wide,
        /// 1-unit-thick ground box whose top is at y=0, and a PortionEnd trigger at the far end.
        /// The flags add a checkpoint at x=5, a row of coins, or the finishing line.
        /// </summary>
        internal static LevelPortion Portion(string name, bool checkPoint, bool coins, bool finish) => Engine.Asset(() =>
        {
            var go = new GameObject(name);
            var portion = assets.Add<LevelPortion>(go);
            Assets.Set(portion, "startPosition", Child(go, "start").transform);
            Assets.Set(portion, "endPosition", Child(go, "end", new Vector3(PortionLength, 0, 0)).transform);
            var ground = Child(go, "ground", new Vector3(PortionLength / 2, -0.5f, 0));
            ground.AddComponent<MeshFilter>().sharedMesh = Box(new Vector3(PortionLength, 1, 4));
            ground.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            ground.AddComponent<BoxCollider>().size = new Vector3(PortionLength, 1, 4);
            var end = Child(go, "PortionEnd", new Vector3(PortionLength, 0, 0));
            var pe = assets.Add<PortionEnd>(end);
            Assets.Set(pe, "collider", LevelObjects.Trigger(end, Vector3.one));
            if (checkPoint)
            {
                // The checkpoint trigger at x=5 with its own flag at its origin.
                var cp = Child(go, "CheckPoint", new Vector3(5, 0, 0));
                cp.AddComponent<BoxCollider>().isTrigger = true;
                portion.checkPoint = cp.AddComponent<CheckPoint>();
                portion.checkPoint.flag = Flag(cp, Vector3.zero);
            }
            if (coins)
            {
                var zone = Child(go, "Coins");
                var manager = assets.Add<Coin3DSpawnablManager>(zone);
                var spawnable = assets.Add<Coin3DSpawnable>(Child(zone, "Row"));
                Assets.Set(spawnable, "prefab", Coin());
                // The three coins sit at x=9, 12 and 15, one unit up, local to the Row object.
                Assets.Set(spawnable, "localPositions", new List<Vector3> { new Vector3(9, 1, 0), new Vector3(12, 1, 0), new Vector3(15, 1, 0) });
                Assets.Set(manager, "list", new List<Coin3DSpawnable> { spawnable });
                // The reload listener is taken from the spawnable's own object, not added here.
                // Its event and response are then filled so that the row hears
                // onMainSceneWillBeReload.
                var reload = spawnable.GetComponent<AAGameEventListener_OnMainSceneWillBeReloaded>();
                Assets.Set(reload, "soGameEvent", assets.Get<AAGameEvent>("onMainSceneWillBeReload"));
                ((UnityEvent)Response(reload)).AddListener(spawnable.MainSceneWillBeReloaded);
            }
            if (finish)
            {
                // The finishing line is 4 units before the end (x=16), and its flag stands 2 units
                // to the side in z.
                var line = Child(go, "FinishingLine", new Vector3(PortionLength - 4, 0, 0));
                line.AddComponent<BoxCollider>().isTrigger = true;
                assets.Add<FinishingLine>(line);
                Child(go, "LOOKAT", new Vector3(PortionLength - 2, 2, 0));
                Flag(go, new Vector3(PortionLength - 4, 0, 2));
            }
            return portion;
        });

        static Coin3D coin;
        /// <summary>
        /// Built once and cached in coin. Every coin row in every portion shares this prefab until
        /// Register clears it.
        /// </summary>
        internal static Coin3D Coin() => coin ??= Engine.Asset(() =>
        {
            var go = new GameObject("Coin3D");
            go.AddComponent<BoxCollider>().isTrigger = true;
            var c = assets.Add<Coin3D>(go);
            c.particlesGO = Child(go, "particles");
            c.onCollectCoinEvent = assets.Get<AAGameEvent>("onCollectCoin");
            return c;
        });

        /// <summary>
        /// A level prefab. The portions passed in are copied into a new list, so repeated entries
        /// such as Level 2's two Middles stay as separate items.
        /// </summary>
        internal static Level Level(string name, params LevelPortion[] portions) => Engine.Asset(() =>
        {
            var go = new GameObject(name);
            var level = assets.Add<Level>(go);
            level.playerPositionAtStart = Child(go, "player start").transform;
            Assets.Set(level, "levelPortionPrefabsList", new List<LevelPortion>(portions));
            return level;
        });

        // ---- listeners -----------------------------------------------------------------------

        internal static UnityEventBase Response(Component listener) => (UnityEventBase)Assets.Field(listener.GetType(), "response").GetValue(listener);

        // Each SO event's listener with the call its response makes, as the inspector wires it.
        public static void On(GameObject go, AAGameEvent ev, UnityAction action) => MenuScene.On<AAGameEventListener>(go, ev, MenuScene.R(action));
        public static void On(GameObject go, AAGameEventBool ev, UnityAction<bool> action) => MenuScene.On<AAGameEventListenerBool>(go, ev, MenuScene.R(action));
        public static void On(GameObject go, AAGameEventInt ev, UnityAction<int> action) => MenuScene.On<AAGameEventListenerInt>(go, ev, MenuScene.R(action));
        public static void On(GameObject go, AAGameEventString ev, UnityAction<string> action) => MenuScene.On<AAGameEventListenerString>(go, ev, MenuScene.R(action));
        public static void On(GameObject go, AAGameEventGameObject ev, UnityAction<GameObject> action) => MenuScene.On<AAGameEventListenerGameObject>(go, ev, MenuScene.R(action));
        /// <summary>
        /// Unlike the other overloads, this one builds its own three-argument UnityEvent, adds the
        /// action and passes that event as the response.
        /// </summary>
        public static void On(GameObject go, AAGameEventIntBoolInt ev, UnityAction<int, bool, int> action)
        {
            var response = new UnityEvent<int, bool, int>();
            response.AddListener(action);
            MenuScene.On<AAGameEventListenerIntBoolInt>(go, ev, response);
        }

        // ---- the scene -----------------------------------------------------------------------

        static void Build()
        {
            // Persistent objects, made on the first load only.
            if (AAPoolManager.instance == null) Pool();

            // Made fresh on each build. The OnUpdate and OnFixedUpdate events they raise are
            // routed below to the GameManager and the crown.
            var updates = new GameObject("UpdateManagers");
            Assets.Set(assets.Add<UpdateManager>(updates), "OnUpdate", assets.Get<UpdateBoolEvent>("OnUpdate"));
            Assets.Set(assets.Add<FixedUpdateManager>(updates), "OnFixedUpdate", assets.Get<FixedUpdateBoolEvent>("OnFixedUpdate"));

            // The race camera on its follow/look-at constraints.
            var camParent = new GameObject("MainCameraParent");
            var follow = camParent.AddComponent<PathologicalGames.SmoothTransformConstraint>();
            // The camera sits 6 up and 25 back from its parent. The follow constraint is on the
            // parent and the look-at on the camera, and the GameManager gets both later in Build.
            var camGo = Child(camParent, "Main Camera", new Vector3(0, 6, -25));
            camGo.tag = "MainCamera";
            camGo.AddComponent<Camera>();
            var lookAt = camGo.AddComponent<PathologicalGames.SmoothLookAtConstraint>();
            UpgradeScene.CameraParent(assets, camParent, camGo.GetComponent<Camera>());

            // The drawing plane 6x6 in front of its own camera, on layer 8.
            var drawing = new GameObject("Drawing");
            // The drawing rig is kept 100 units below the level. The plane ends up at world
            // (0,-98,0) and its camera 10 units in front at (0,-98,-10). The -90 turn about x
            // makes the collider's flat 6 x 6 face, only 0.01 thick, face that camera.
            drawing.transform.position = new Vector3(0, -100, 0);
            var drawCam = Child(drawing, "DrawingCamera", new Vector3(0, 2, -10)).AddComponent<Camera>();
            var plane = Child(drawing, "DrawingPlane", new Vector3(0, 2, 0)).transform;
            plane.gameObject.layer = 8;
            plane.rotation = Quaternion.Euler(-90, 0, 0);
            var planeBox = plane.gameObject.AddComponent<BoxCollider>();
            planeBox.size = new Vector3(6, 0.01f, 6);
            var extrusionGo = Child(drawing, "LineDrawingExtrusion");
            var spline = Child(extrusionGo, "spline");
            spline.AddComponent<Spline>();
            spline.AddComponent<SplineSmoother>();
            spline.AddComponent<MeshAlongSplineV2>().spline = spline.GetComponent<Spline>();
            var line = Child(extrusionGo, "line").AddComponent<LineRenderer>();
            var ex = assets.Add<AALineDrawingExtrusion>(extrusionGo);
            ex.camera = drawCam;
            ex.spline = spline.GetComponent<Spline>();
            ex.meshAlongSpline = spline.GetComponent<MeshAlongSplineV2>();
            ex.lineRenderer = line;
            ex.drawingPlane = plane;
            ex.planeCollider = planeBox;
            // Lines may be up to 10 long. The first level allows 5 and the top level 10.
            ex.maxLineLength = 10f; ex.levelOneLineLength = 5f; ex.levelMaxLineLength = 10f;
            ex.duplicateSpline = true;
            Assets.Set(ex, "meshCreatedEvent", assets.Get<AAGameEvent>("meshCreatedEvent"));
            var dm = assets.Add<DrawingManager>(Child(drawing, "DrawingManager"));
            dm.lineDrawingExtrusion = ex;
            // One tutorial prefab fills all three tutorial slots.
            dm.tutoAnimationPrefab = dm.tutoAnimationTunnelPrefab = dm.tutoAnimationBlockedPrefab = Tuto();

            var gmGo = new GameObject("GameManager");
            // The object stays inactive while components are added and fields are set. Unity does
            // not run Awake or OnEnable on components of an inactive object, so the GameManager's
            // start-up only runs at the SetActive(true) at the end, with every reference in place.
            gmGo.SetActive(false);
            var handler = assets.Add<GameManagerEventHandler>(Child(gmGo, "GameManagerEventHandler"));
            Assets.Set(handler, "gameHasStarted", assets.Get<GlobalBool>("gameIsStarted"));
            Assets.Set(handler, "colorManager", assets.Get<ColorManager>("ColorManager"));
            var gm = gmGo.AddComponent<GameManager>();
            // Private fields are set by name before assets.Wire. The public references are
            // assigned after it.
            Assets.Set(gm, "_gameManagerEventHandler", handler);
            // The start button the menu registers.
            Assets.Set(gm, "buttonStartGO", assets.Get<GlobalGameObject>("buttonStartSOGO"));
            Assets.Set(gm, "_OnClickedStartButton", assets.Get<AAGameEvent_OnClickedStartButton>("onClickedStartButton"));
            assets.Wire(gm);
            gm.playerPrefab = playerPrefab;
            gm.opponentPrefab = opponentPrefab;
            gm.drawingManager = dm;
            gm.lineDrawingExtrusion = ex;
            gm.levelSpawnPosition = Child(gmGo, "LevelSpawnPosition").transform;
            gm.smoothLookAt = lookAt;
            gm.cameraSmoothTransform = follow;
            gm._creativeTest = Child(gmGo, "CreativeTest").AddComponent<CreativeTest>();
            Assets.Set(gm, "destroyerBottom", Child(gmGo, "DestroyerBottom").transform);
            Assets.Set(gm, "logo", Child(gmGo, "Logo"));
            Assets.Set(gm, "particleLevel", Child(gmGo, "ParticleLevel"));
            Assets.Set(gm, "particleLevelBonus", Child(gmGo, "ParticleLevelBonus"));
            Assets.Set(gm, "textStart", Child(gmGo, "TextStart").AddComponent<TextMeshPro>());
            var hide = Child(gmGo, "CanvasBackgroundHideOpponent");
            hide.AddComponent<PathologicalGames.SmoothTransformConstraint>();
            gm.canvasBackgroundHideOpponent = assets.Add<CanvasBackground>(hide);
            gm.canvasBackgroundHideOpponent.gradientEffect = Child(hide, "Gradient").AddComponent<Gamestrap.GradientEffect>();
            gm.canvasBackgroundHideOpponent.canvasGroup = hide.AddComponent<CanvasGroup>();
            TestAppScene.CreativeTest(gm);

            var newItems = assets.Add<PanelNewItemUnlockedControllerSO>(new GameObject("PanelNewItemUnlockedController"));
            // LevelObjects receives the new-item panel controller made just above.
            LevelObjects.NewItems(newItems);

            // The listeners of the scene: the SO events to their targets.
            var listeners = new GameObject("Listeners");
            On(listeners, assets.Get<UpdateBoolEvent>("OnUpdate"), gm.ONUpdate);
            On(listeners, assets.Get<FixedUpdateBoolEvent>("OnFixedUpdate"), gm.ONFixedUpdate);
            // The menu's start button and the GameManager's own start event.
            On(listeners, assets.Get<AAGameEvent>("onClickedStartButton"), handler.OnClickedStartButton);
            On(listeners, assets.Get<AAGameEvent_OnClickedStartButton>("onClickedStartButton"), handler.OnClickedStartButton);
            On(listeners, assets.Get<AAGameEvent>("onClickedNextLevelButton"), handler.OnClickedNextLevelButton);
            // drawingEvent has two listeners, the GameManager's and the DrawingManager's, added in
            // that order.
            On(listeners, assets.Get<AAGameEvent>("drawingEvent"), gm.OnDrawingEvent);
            On(listeners, assets.Get<AAGameEvent>("startDrawingEvent"), dm.OnStartDrawing);
            On(listeners, assets.Get<AAGameEvent>("stopDrawingEvent"), dm.OnStopDrawing);
            On(listeners, assets.Get<AAGameEvent>("drawingEvent"), dm.OnDrawing);
            On(listeners, assets.Get<AAGameEventBool>("enteringFinishLine"), gm.OnEnteringFinishingLine);
            On(listeners, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), dm.StopDrawing);

            // The leader's crown, with the listeners on it.
            var crownGo = new GameObject("Crown");
            // The crown's listeners sit on its own object. Its model is a child transform.
            var crown = assets.Add<Crown>(crownGo);
            Assets.Set(crown, "myModel", Child(crownGo, "model").transform);
            var created = crownGo.AddComponent<OnPlayerAndOpponentCreatedListener>();
            Assets.Set(created, "gameEvent", assets.Get<OnPlayerAndOpponentCreated>("onPlayerAndOpponentCreated"));
            ((UnityEventTransformTransform)Assets.Field(created.GetType(), "Action").GetValue(created)).AddListener(crown.Init);
            On(crownGo, assets.Get<AAGameEvent>("raceIsStartedEvent"), crown.RaceIsStarted);
            On(crownGo, assets.Get<UpdateBoolEvent>("OnUpdate"), crown.ONUpdate);
            On(crownGo, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), crown.LevelCompleted);
            On(crownGo, assets.Get<AAGameEventBool>("gameHasStartedEvent"), crown.OnGameStarted);

            QuestsScene.Build(assets);
            listeners.AddComponent<Racing>();
            listeners.AddComponent<PropContacts>();
            SkinShopScene.Build(assets);
            SettingsMenu.MainView(assets);
            assets.Add<TalraTia.Tech.ChestRoom.ChestRoomKeysManager>(new GameObject("ChestRoomKeysManager"));
            // Activation comes last, after the quests, skin shop, settings view and chest keys
            // manager exist.
            gmGo.SetActive(true);
        }

        /// <summary>
        /// A tutorial prefab whose Bezier curve runs through (-2,0,0), (0,1,0) and (2,0,0). Each of
        /// the two segments is sqrt(5), about 2.24, long, which gives the cumulative distances 0,
        /// 2.24 and 4.47.
        /// </summary>
        static TutoAnimation Tuto() => Engine.Asset(() =>
        {
            var go = new GameObject("TutoAnimation");
            var t = go.AddComponent<TutoAnimation>();
            t.handParent = Child(go, "hand").transform;
            var curve = Child(go, "curve").AddComponent<TalroDor.SymmetryDrawing.BezierCurve>();
            curve.lineRenderer = curve.gameObject.AddComponent<LineRenderer>();
            curve.pointList = new List<Vector3> { new Vector3(-2, 0, 0), new Vector3(0, 1, 0), new Vector3(2, 0, 0) };
            curve.distanceList = new List<float> { 0, 2.24f, 4.47f };
            curve.curveLength = 4.47f;
            t.bezierCurve = curve;
            return t;
        });

        /// <summary>
        /// Called only when no AAPoolManager instance exists. It fills the pool's prefab fields by
        /// name, lets LevelObjects add its own, then runs Wire.
        /// </summary>
        static void Pool()
        {
            var go = new GameObject("AAPoolManager");
            var pool = go.AddComponent<AAPoolManager>();
            var bender = Engine.Asset(() => new GameObject("MeshBender", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshBender)).GetComponent<MeshBender>());
            var collider = Engine.Asset(() => new GameObject("MeshCollider", typeof(MeshCollider), typeof(SplineMeshColliderContainer)).GetComponent<SplineMeshColliderContainer>());
            var spline = Engine.Asset(() =>
            {
                var s = new GameObject("Spline", typeof(Spline), typeof(SplineSmoother), typeof(MeshAlongSplineV2)).GetComponent<Spline>();
                s.GetComponent<MeshAlongSplineV2>().spline = s;
                return s;
            });
            Assets.Set(pool, "splinePrefab", spline);
            Assets.Set(pool, "meshBenderPrefab", bender);
            Assets.Set(pool, "meshColliderPrefab", collider);
            Assets.Set(pool, "keyCollectablePrefab", RVScene.Key());
            Assets.Set(pool, "textInGamePrefab", Engine.Asset(() =>
            {
                var text = new GameObject("TextInGame", typeof(RectTransform));
                var t = assets.Add<ITextScoreInGame>(text);
                t.text = text.AddComponent<TextMeshPro>();
                return t;
            }));
            LevelObjects.Pool(pool);
            assets.Wire(pool);
        }
    }

    /// <summary>
    /// Plays the physics engine's part in the race: each fixed step a racer whose legs turn on
    /// their motorised hinge rolls forward by the hinge's speed times the legs' reach, its legs
    /// turn with the motor, it falls until they meet the ground, and the triggers it passes
    /// (checkpoints, coins, portion ends, the finishing line) get the contact through their own handlers.
    /// </summary>
    public class Racing : MonoBehaviour
    {
        /// <summary>
        /// Each racer's x at the end of its previous fixed step. A step counts trigger passes only
        /// between that x and the new one.
        /// </summary>
        readonly Dictionary<PlayerBase, float> lastX = new Dictionary<PlayerBase, float>();
        /// <summary>
        /// The last arm seen per racer. It is compared only to log when a racer gets new legs.
        /// </summary>
        readonly Dictionary<PlayerBase, Arm> legs = new Dictionary<PlayerBase, Arm>();
        /// <summary>
        /// The last smiley animation object seen per racer. A different one means a new show and is
        /// logged once.
        /// </summary>
        readonly Dictionary<PlayerBase, object> smileys = new Dictionary<PlayerBase, object>();

        void FixedUpdate()
        {
            var gm = GameManager.instance;
            // Nothing moves until a GameManager exists and its race has started. Then the player
            // rolls first, then the opponent.
            if (gm == null || !gm.raceIsStarted) return;
            Roll(gm.player);
            Roll(gm.opponent);
        }

        void Roll(PlayerBase racer)
        {
            // Missing or inactive racers are skipped, so their lastX entry stays at the last x
            // seen.
            if (racer == null || !racer.gameObject.activeInHierarchy) return;
            var body = racer.GetComponent<Rigidbody>();
            var arm = racer.GetComponentInChildren<Arm>();
            var t = racer.gameObject.transform;
            // Logs the piece count, plus the first mesh prefab's name and scale when there is one,
            // the first time a racer is seen or whenever its arm object changes.
            if (arm != null && (!legs.TryGetValue(racer, out var had) || had != arm))
            {
                var along = arm.GetComponentInChildren<MeshAlongSplineV2>(true);
                System.Console.WriteLine($"[host] frame {Time.frameCount}: {racer.name} rolls on new legs ({arm.GetComponentsInChildren<MeshRenderer>(true).Length} pieces" +
                    (along != null && along.meshPrefab.Count > 0 ? $" of {along.meshPrefab[0].name}, scale {along.scale.x:0.0})" : ")"));
            }
            legs[racer] = arm;
            // The opponent's smiley (AB SmileyOpponent): each show starts its own animation.
            var smiley = racer.GetComponentInChildren<SmileyManager>();
            var anim = smiley == null ? null : Assets.Field(typeof(SmileyManager), "_anim").GetValue(smiley);
            if (anim != null && (!smileys.TryGetValue(racer, out var shown) || shown != anim))
                System.Console.WriteLine($"[host] frame {Time.frameCount}: {racer.name}'s smiley shows {smiley.SpriteRenderer.sprite.name}");
            smileys[racer] = anim;
            // On a racer's first step the starting x serves as before, so that step cannot count a
            // pass behind the racer.
            if (!lastX.TryGetValue(racer, out float before)) before = t.position.x;
            // Rolls only a non-kinematic body whose arm motor is on.
            if (!body.isKinematic && arm != null && arm.hingeJoint.useMotor)
            {
                // Example: a target velocity of 300 degrees per second at a 0.02 step turns the
                // arm 6 degrees. With a reach of 2, the racer moves 6 × π/180 × 2 ≈ 0.21 units.
                // Abs means a negative velocity still moves it forward along +x.
                float degrees = arm.hingeJoint.motor.targetVelocity * Time.fixedDeltaTime;
                arm.transform.Rotate(0, 0, -degrees);
                // Reach is kept between 0.5 and 3. An arm without renderers measures 0 and still
                // rolls at 0.5.
                float reach = Mathf.Clamp(Reach(arm), 0.5f, 3f);
                t.position += Vector3.right * (Mathf.Abs(degrees) * Mathf.Deg2Rad * reach);
            }
            LevelObjects.Move(racer, body);
            float now = t.position.x;
            lastX[racer] = now;
            // Stopping or moving back leaves the new x recorded but sends no trigger messages.
            if (now <= before) return;
            // The body's Player collider (a skin's body model replaces the first one), else the first.
            var contact = System.Array.Find(racer.GetComponentsInChildren<Collider>(), c => c.CompareTag("Player")) ?? racer.GetComponentInChildren<Collider>();
            var level = racer.GetComponentInParent<Level>();
            // Passes are looked up only inside the Level the racer sits under. A racer outside any
            // Level touches nothing.
            if (level == null) return;
            foreach (var cp in level.GetComponentsInChildren<CheckPoint>()) Pass(cp.gameObject, before, now, contact, "OnTriggerEnter");
            // Portion ends get OnTriggerExit, while checkpoints, finishing lines and keys get
            // OnTriggerEnter.
            foreach (var pe in level.GetComponentsInChildren<PortionEnd>()) Pass(pe.gameObject, before, now, contact, "OnTriggerExit");
            foreach (var line in level.GetComponentsInChildren<FinishingLine>()) Pass(line.gameObject, before, now, contact, "OnTriggerEnter");
            foreach (var key in level.GetComponentsInChildren<KeyObject3DInGame>()) Pass(key.gameObject, before, now, contact, "OnTriggerEnter");
            LevelObjects.Contacts(racer, level, before, now, contact);
            // Only the player collects coins, and only coins within 2 units of it in z. These are
            // searched scene-wide and not per level.
            if (racer.GetIsPlayer())
                foreach (var c in FindObjectsOfType<Coin3D>())
                    if (Mathf.Abs(c.gameObject.transform.position.z - t.position.z) < 2f) Pass(c.gameObject, before, now, contact, "OnTriggerEnter");
        }

        /// <summary>
        /// For each mesh renderer in the arm, this is the distance from the arm's pivot to the
        /// renderer's bounds centre plus the bounds' half-diagonal, and the largest value is
        /// returned. Example: a 0.5 x 0.3 x 0.3 piece centred 1 unit away gives 1 + sqrt(0.25² +
        /// 0.15² + 0.15²) ≈ 1.33.
        /// </summary>
        internal static float Reach(Arm arm)
        {
            float r = 0f;
            foreach (var mr in arm.GetComponentsInChildren<MeshRenderer>())
                r = Mathf.Max(r, (mr.bounds.center - arm.transform.position).magnitude + mr.bounds.extents.magnitude);
            return r;
        }

        internal static void Pass(GameObject trigger, float before, float now, Collider contact, string message)
        {
            float x = trigger.transform.position.x;
            // The interval is half-open, so a trigger exactly at before was already counted in the
            // step that ended there. The next step starts from that x and does not send it again.
            if (before < x && x <= now)
            {
                // Logs entries other than coin pickups before the message is delivered.
                if (message == "OnTriggerEnter" && !(trigger.GetComponent<Coin3D>() != null))
                    System.Console.WriteLine($"[host] frame {Time.frameCount}: contact {contact.GetComponentInParent<PlayerBase>().name} with {trigger.name} at x={x:0}");
                Engine.SendMessage(trigger, message, contact);
            }
        }
    }
}
