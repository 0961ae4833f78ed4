// The level props, as the game's level prefabs carry them: after the main scene's
// levels, one level for each prop portion (bridge with a chain rail, elevator up to the next
// floor, rolling wheel, falling-objects trap with a rope group); their listeners on the update events; the racers'
// bodies on the player's layer 9 and their ground mask; the robot and helicopter skins of the
// shop (their preview prefabs carry Robot/Helicopter, the robot's shoes RobotFoot);
// `--skins-gameplay robot|helico` validates that AB test. PropContacts plays the engine's part.
using System.Collections.Generic;
using System.Linq;
using Raltato;
using TalraTia.Tech.Items;
using TalraTia.Tool.Shop;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.Events;
using static Host.MainScene;

namespace Host
{
    /// <summary>
    /// Adds four prop levels, racer physics settings and two shop skins to the host's level data,
    /// and optionally validates the skins AB test.
    /// </summary>
    public static class Props
    {
        /// <summary>
        /// Layer 9 is shared by the racers' bodies, the skin bodies, the trap activator's mask (1
        /// &lt;&lt; 9 = 512) and the contact collider that PropContacts looks for.
        /// </summary>
        public const int PlayerLayer = 9;
        public static string skinsGameplay;
        /// <summary>
        /// Set by Register before the prop builders run; the builders read it for listeners and
        /// shared assets.
        /// </summary>
        static Assets assets;

        public static bool Option(string name, string value)
        {
            // Any other option name returns false, so the caller's chain of Option calls can try
            // the next handler.
            if (name != "--skins-gameplay") return false;
            skinsGameplay = value;
            return true;
        }

        /// <summary>Validates the skins-gameplay AB test ("robot" or "helico"), as a validated test is set at start.</summary>
        public static void Force(Assets a, string which)
        {
            var ab = a.Get<TalroDor.Internal.ABTests.AAABTests>("AAABTests");
            // ValidatedABTests is read by reflection. A null array becomes empty, and the chosen
            // flag is appended and written back. Any value other than "robot" selects the HELICO
            // flag, and each call appends the flag again.
            var validated = (GlobalBool[])Assets.Field(ab.GetType(), "ValidatedABTests").GetValue(ab) ?? new GlobalBool[0];
            var flag = a.Get<GlobalBool>(which == "robot" ? "_ABT_130_SkinsGameplay_ROBOT" : "_ABT_130_SkinsGameplay_HELICO");
            Assets.Set(ab, "ValidatedABTests", validated.Append(flag).ToArray());
        }

        public static void Register(Assets a, LEVELS list, LevelPortion start, LevelPortion finish, params GameObject[] racers)
        {
            assets = a;
            // The AB test is validated before racers and levels are set up, and only when the
            // --skins-gameplay option was given.
            if (skinsGameplay != null) Force(a, skinsGameplay);
            foreach (var r in racers)
            {
                // Each racer must have a child named "Body", or Find returns null and this line
                // throws.
                r.transform.Find("Body").gameObject.layer = PlayerLayer;
                // The ground mask 1 is the bit for layer 0.
                r.GetComponent<PlayerBase>().layerMaskForGround = 1; // the Default layer, the grounds'
            }
            // Eight shared float settings are overwritten by name. Each name must exist among the
            // assets.
            foreach (var (n, v) in new[] { ("m_LegRotationSpeed", 1.2f), ("m_MinForwardDirection", 0.5f), ("m_SteepGroundSpeed", 20f),
                ("m_DownWardSpeedMax", 0.6f), ("m_DownWardSpeedMin", 0.2f), ("m_ForWardSpeedMax", 1.5f), ("m_FlyMaxDuration", 2f), ("m_FlyMinDuration", 0.3f) })
                a.Get<GlobalFloat>(n).value = v;
            // The four prop levels come after the levels already in the list, in the order Bridge,
            // Elevator, Wheel, Trap. Each sits between the shared start and finish portions and is
            // named after its portion plus " level".
            foreach (var prop in new[] { Bridge(), Elevator(), Wheel(), Trap() })
                list.levels.Add(Level(prop.name + " level", start, prop, finish));
        }

        // A box-shaped object (a prefab's root when it has no parent).
        static GameObject Shape(GameObject parent, string name, Vector3 local, Vector3 size)
        {
            // With a null parent the object is a root, which the plank, rope part, rope tip and
            // skin-body assets use. Otherwise it is a child at the local position.
            var go = parent == null ? new GameObject(name) : Child(parent, name, local);
            go.AddComponent<MeshFilter>().sharedMesh = Box(size);
            // A material with a null shader is used for all the box meshes built here.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            return go;
        }

        static Rigidbody Kinematic(GameObject parent, string name, Vector3 local, Vector3 size)
        {
            var rb = Shape(parent, name, local, size).AddComponent<Rigidbody>();
            // A kinematic body is moved only by code. The bridge anchors and trap doors start this
            // way until the game frees them.
            rb.isKinematic = true;
            return rb;
        }

        // A portion with a checkpoint and coins.
        static LevelPortion Prop(string name, System.Action<GameObject> fill) => Engine.Asset(() =>
        {
            // The portion is built by MainScene.Portion before fill adds the prop, so fill can
            // reach the portion's LevelPortion component.
            var p = Portion(name, true, true, false);
            fill(p.gameObject);
            return p;
        });

        static LevelPortion Bridge() => Prop("Bridge", go =>
        {
            // The bridge starts 10 units into the portion, 0.2 up. Its length of 8 counts planks
            // built from the plank asset below.
            var b = assets.Add<Raltato.Bridge>(Child(go, "Bridge", new Vector3(10, 0.2f, 0)));
            b.length = 8;
            b.prefab = Engine.Asset(() =>
            {
                var plank = Shape(null, "Plank", Vector3.zero, new Vector3(1, 0.2f, 3));
                var bp = plank.AddComponent<BridgePlank>();
                bp.rigidBody = plank.AddComponent<Rigidbody>();
                bp.joint = plank.AddComponent<HingeJoint>();
                bp.meshRenderer = plank.GetComponent<MeshRenderer>();
                return bp;
            });
            b.objectsParent = Child(b.gameObject, "Planks").transform;
            // Both anchors sit at the bridge's own origin as small kinematic boxes.
            b.bridgeBegin = Kinematic(b.gameObject, "BridgeBegin", Vector3.zero, Vector3.one * 0.2f).transform;
            b.bridgeEnd = Kinematic(b.gameObject, "BridgeEnd", Vector3.zero, Vector3.one * 0.2f).transform;
            b.materials = new List<Material> { new Material((Shader)null) { name = "Wood" }, new Material((Shader)null) { name = "Dark wood" } };
            // The bridge's OnFixedUpdate runs from the shared fixed-update event. PropContacts
            // prints its plank and joint counts.
            On(b.gameObject, assets.Get<FixedUpdateBoolEvent>("OnFixedUpdate"), b.OnFixedUpdate);
            // The rail: a chain of links hanging beside the bridge.
            var c = Child(go, "Chain", new Vector3(10, 2, 1.6f)).AddComponent<Chain>();
            // The chain hangs 2 up and 1.6 to the side of the bridge, with 6 links from its one
            // Link prefab.
            c.length = 6;
            c.prefabs = new List<GameObject> { Engine.Asset(() => { var l = new GameObject("Link"); Shape(l, "mesh", Vector3.zero, new Vector3(1, 0.3f, 0.1f)); return l; }) };
            c.objectsParent = Child(c.gameObject, "Links").transform;
        });

        // Takes the racer up 4 units, to the next floor, and comes back down.
        static LevelPortion Elevator() => Prop("Elevator", go =>
        {
            // The elevator's trigger collider is what PropContacts sends OnTriggerEnter to when a
            // racer crosses x = 8.
            var e = Child(go, "Elevator", new Vector3(8, 0, 0)).AddComponent<Raltato.Elevator>();
            e.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            e.platform = Shape(e.gameObject, "Platform", Vector3.zero, new Vector3(3, 0.2f, 3)).transform;
            // The end point sits 4 units above the platform's start. PropContacts treats the
            // platform as up within 0.01 of it.
            e.endPos = Child(e.gameObject, "EndPos", new Vector3(0, 4, 0)).transform;
            e.elevatorSpeed = 4f;
            Shape(e.gameObject, "Gear", new Vector3(2, 0.5f, 1.6f), new Vector3(1, 1, 0.2f)).AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
            // The upper floor's top is at 3.5 + 1/2 = 4, the elevator's end height. The portion's
            // private endPosition is then raised to y = 4 at the portion's end, level with that
            // floor.
            Shape(go, "Upper floor", new Vector3(15, 3.5f, 0), new Vector3(10, 1, 4)).AddComponent<BoxCollider>().size = new Vector3(10, 1, 4);
            ((Transform)Assets.Field(typeof(LevelPortion), "endPosition").GetValue(go.GetComponent<LevelPortion>())).localPosition = new Vector3(PortionLength, 4, 0);
        });

        static LevelPortion Wheel() => Prop("Wheel", go =>
        {
            // The wheel starts 4 units in, 1.5 up, with a trigger collider and a kinematic body.
            // It is held until the game makes the body non-kinematic, after which PropContacts
            // rolls it toward WheelLimit at x = 14.
            var w = Child(go, "RollingWheel", new Vector3(4, 1.5f, 0)).AddComponent<RollingWheel>();
            w.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            w.rigidBody = w.gameObject.AddComponent<Rigidbody>();
            w.rigidBody.isKinematic = true;
            w.wheelHorizontalLimit = Child(go, "WheelLimit", new Vector3(14, 0, 0)).transform;
            // The door stands 1 unit before the wheel, 3 tall and 3 wide.
            w.wheelDoor = Shape(go, "WheelDoor", new Vector3(3, 1.5f, 0), new Vector3(0.2f, 3, 3));
            w.rotateDoor = true;
            var rim = Shape(w.gameObject, "Rim", Vector3.zero, new Vector3(3, 3, 0.5f)).AddComponent<ConstantRotation>();
            rim.axis = Vector3.back; rim.rotSpeed = 120f; rim.rot = true;
            // The rim spins at 120 per step of its own fixed update about the back axis.
            On(rim.gameObject, assets.Get<FixedUpdateBoolEvent>("OnFixedUpdate"), rim.ONFixedUpdate);
            // PropContacts looks for a Rigidbody on the MeshBender's object to tell a stopped
            // wheel from a rolling one.
            Shape(rim.gameObject, "Spokes", Vector3.zero, new Vector3(2.8f, 0.2f, 0.2f)).AddComponent<MeshBender>();
            On(w.gameObject, assets.Get<AAGameEvent>("soUpdateEvent"), w.DoUpdate);
        });

        static LevelPortion Trap() => Prop("Trap", go =>
        {
            var trap = Child(go, "FallingObjectsTrap", new Vector3(10, 0, 0)).AddComponent<FallingObjectsTrap>();
            // Two kinematic doors hang 6 units above the trap, one on each side of its centre.
            // Once freed, PropContacts drops them until they are within 0.15 of the trap's height.
            trap.doorRigidBodies = new[] { Kinematic(trap.gameObject, "Door 1", new Vector3(-1, 6, 0), new Vector3(2, 0.3f, 3)), Kinematic(trap.gameObject, "Door 2", new Vector3(1, 6, 0), new Vector3(2, 0.3f, 3)) };
            var act = Child(trap.gameObject, "Activator", new Vector3(-2, 0.5f, 0)).AddComponent<FallingObjectsActivator>();
            // The activator's collider is not a trigger, matching the OnCollisionEnter that
            // PropContacts sends to it.
            act.gameObject.AddComponent<BoxCollider>();
            act.triggerLayer = 1 << PlayerLayer;
            var ropes = Child(go, "RopeGroup", new Vector3(15, 6, 2)).AddComponent<RopeGroup>();
            // The rope part and tip assets are built once and shared by both ropes.
            var part = Engine.Asset(() =>
            {
                var p = Shape(null, "RopePart", Vector3.zero, new Vector3(0.1f, 0.5f, 0.1f)).AddComponent<RopePart>();
                p.rigidBody = p.gameObject.AddComponent<Rigidbody>();
                p.joint = p.gameObject.AddComponent<HingeJoint>();
                return p;
            });
            var tip = Engine.Asset(() => Shape(null, "RopeTip", Vector3.zero, Vector3.one * 0.6f));
            // Two ropes of length 6 hang 2 units apart under the rope group at (15, 6, 2).
            for (int i = 0; i < 2; i++)
            {
                var rope = Child(ropes.gameObject, "Rope " + i, new Vector3(2 * i, 0, 0)).AddComponent<Rope>();
                rope.ropeBase = Child(rope.gameObject, "RopeBase").transform;
                rope.prefab = part;
                rope.ropeTip = tip;
                rope.length = 6;
            }
        });

        // ---- the skins -------------------------------------------------------------------------

        /// <summary>The menu's visual scripts, where its prefab carries them (the start button's and
        /// the x5 claim's pulses, the no-thanks text, the confetti), and the skins.</summary>
        public static void Menu(Assets a, CategoryData climbers, Transform canvas)
        {
            // Inactive objects are included. Named throws if no transform has the name, so each
            // object named here must exist in the canvas.
            var all = canvas.GetComponentsInChildren<Transform>(true);
            GameObject Named(string name) => all.First(t => t.name == name).gameObject;
            Named("buttonStart").AddComponent<TalroDor.Internal.AnimButton>();
            Named("claimRvBtn").AddComponent<ButtonAnimationScale>();
            var noThanks = Named("noThanksBtn");
            noThanks.AddComponent<ButtonNoThanksVisibility>().TextMeshPro = Prefab.Child<TMPro.TextMeshProUGUI>(noThanks.transform, "Text");
            var confetti = Named("uiConfettis");
            confetti.AddComponent<TalroDor.Internal.Confettis>();
            var c = confetti.AddComponent<TalroDor.Internal.ConfettiGameOver>();
            // The game-over confetti gets three images on each side and a target for each side.
            c.imagesLeft = Enumerable.Range(0, 3).Select(i => Prefab.Child<UnityEngine.UI.Image>(confetti.transform, "left " + i)).ToList();
            c.imagesRight = Enumerable.Range(0, 3).Select(i => Prefab.Child<UnityEngine.UI.Image>(confetti.transform, "right " + i)).ToList();
            c.leftTarget = Prefab.Child<RectTransform>(confetti.transform, "leftTarget");
            c.rightTarget = Prefab.Child<RectTransform>(confetti.transform, "rightTarget");
            Skins(a, climbers);
        }

        // The climbers' robot skin gets the robot's body and feet; a helicopter skin joins it.
        static void Skins(Assets a, CategoryData climbers)
        {
            // The first subcategory with a skin named "Robot" is used. First throws if none has
            // one.
            var sub = climbers.subCategories.Cast<SubCategorySkinData>().First(s => s.skins.Any(k => k.name == "Robot"));
            var robot = sub.skins.First(k => k.name == "Robot");
            robot.previewPrefab = Engine.Asset(() =>
            {
                var r = SkinBody<Robot>(a, "Robot body");
                var l = r.gameObject.AddComponent<AAGameEventListenerPlayerBase>();
                // The listener's private event field and response are set by reflection, so the
                // robot's OnHandsCreated runs when the shared event fires.
                Assets.Set(l, "soGameEvent", a.Get<AAGameEventPlayerBase>("OnHandsCreated"));
                ((UnityEvent<PlayerBase>)Assets.Field(l.GetType(), "response").GetValue(l)).AddListener(r.OnHandsCreated);
                On(r.gameObject, a.Get<AAGameEvent>("soUpdateEvent"), r.DoUpdate);
                return r.gameObject;
            });
            robot.shoe = Engine.Asset(() =>
            {
                var go = new GameObject("Robot foot");
                // The robot's shoe has a 0.32-radius sphere collider. Its RobotFoot gets its two
                // particle effects through private fields.
                go.AddComponent<SphereCollider>().radius = 0.32f;
                var foot = go.AddComponent<RobotFoot>();
                Assets.Set(foot, "m_DirtSpeedFX", Child(go, "Dirt").AddComponent<ParticleSystem>());
                Assets.Set(foot, "m_SmokeFX", Child(go, "Smoke").AddComponent<ParticleSystem>());
                return go;
            });
            var heli = ScriptableObject.CreateInstance<Skin>();
            heli.name = "Helicopter";
            // The helicopter takes the id after the robot's. It is registered under
            // "Data/Helicopter" and appended after the robot in the same subcategory.
            heli.id = robot.id + 1;
            Resources.Register("Data/Helicopter", heli);
            heli.previewPrefab = Engine.Asset(() =>
            {
                var h = SkinBody<Helicopter>(a, "Helicopter body");
                // The Animator is where PropContacts reads the "IsEffectActive" bool to report the
                // float.
                h.gameObject.AddComponent<Animator>();
                On(h.gameObject, a.Get<AAGameEvent>("soUpdateEvent"), h.DoUpdate);
                return h.gameObject;
            });
            heli.shoe = Engine.Asset(() => new GameObject("Helicopter shoe"));
            sub.skins.Add(heli);
        }

        static T SkinBody<T>(Assets a, string name) where T : Component
        {
            // A skin body is a unit box root on the player layer, tagged "Player", with its
            // component wired to the shared assets before it is returned.
            var go = Shape(null, name, Vector3.zero, Vector3.one);
            go.AddComponent<BoxCollider>();
            go.layer = PlayerLayer;
            go.tag = "Player";
            return a.Wire(go.AddComponent<T>());
        }
    }

    /// <summary>
    /// Plays the physics engine's part for the props, beside Racing: each fixed step the props a
    /// racer passes get its body's contact (the elevator's and the wheel's triggers, the trap
    /// activator's collision); a released wheel rolls to its limit, a trap's freed bodies fall;
    /// a robot foot's first thrust and the props' changes are printed.
    /// </summary>
    public class PropContacts : MonoBehaviour
    {
        /// <summary>
        /// Each racer's x from the previous fixed step. A prop is touched when it lies between that
        /// x and the current one.
        /// </summary>
        readonly Dictionary<PlayerBase, float> lastX = new Dictionary<PlayerBase, float>();
        /// <summary>
        /// Racers whose robot-foot push has been printed, so the push is printed only once per
        /// racer.
        /// </summary>
        readonly HashSet<PlayerBase> pushed = new HashSet<PlayerBase>();
        /// <summary>
        /// Feet already subscribed, so OnFootCollision gets one handler per foot.
        /// </summary>
        readonly HashSet<RobotFoot> feet = new HashSet<RobotFoot>();

        void FixedUpdate()
        {
            var gm = GameManager.instance;
            // Nothing runs before a level exists. Prop states are shown before the race starts,
            // but contacts and motion only after.
            if (gm == null || gm.level == null) return;
            Show(gm);
            if (!gm.raceIsStarted) return;
            Report(gm.player);
            Report(gm.opponent);
            float dt = Time.fixedDeltaTime;
            foreach (var w in FindObjectsOfType<RollingWheel>())
                if (!w.rigidBody.isKinematic && w.transform.position.x < w.wheelHorizontalLimit.position.x)
                    w.transform.position += Vector3.right * (6f * dt);
            foreach (var trap in FindObjectsOfType<FallingObjectsTrap>())
                foreach (var rb in trap.doorRigidBodies)
                    if (!rb.isKinematic && rb.transform.position.y > trap.transform.position.y + 0.15f)
                    {
                        // The velocity is updated before the position, so each step's fall already
                        // includes that step's gravity. A door stops once it is no higher than
                        // 0.15 above the trap, and keeps its velocity.
                        rb.velocity += Physics.gravity * dt;
                        rb.transform.position += rb.velocity * dt;
                    }
        }

        /// <summary>
        /// The last state string printed or stored per prop, null included.
        /// </summary>
        readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

        // What the props show, printed when it changes (the bridge also as built; a moving platform unprinted), and the helicopter's float.
        void Show(GameManager gm)
        {
            // A prop inside the current level belongs to the player's lane. Any other belongs to
            // the opponent's, which can be null.
            PlayerBase Racer(Component c) => c.GetComponentInParent<Level>() == gm.level ? gm.player : gm.opponent;
            foreach (var b in FindObjectsOfType<Bridge>())
                Say(b, Racer(b), $"built: {b.objectsParent.GetComponentsInChildren<BridgePlank>().Length} planks on {b.jointsCount} joints");
            foreach (var e in FindObjectsOfType<Raltato.Elevator>())
            {
                float y = e.platform.position.y;
                // Only the two ends give a state. In between the state is null, so the platform
                // prints nothing while it moves.
                Say(e, Racer(e), y >= e.endPos.position.y - 0.01f ? $"platform up, {Racer(e)?.name} at y={Racer(e)?.transform.position.y:0.0}" : y <= e.transform.position.y + 0.01f ? "platform down" : null);
            }
            foreach (var w in FindObjectsOfType<RollingWheel>())
                Say(w, Racer(w), w.rigidBody.isKinematic ? "held" : w.GetComponentInChildren<MeshBender>()?.GetComponent<Rigidbody>() != null ? $"stopped at x={w.transform.position.x:0}" : "released, rolling");
            foreach (var t in FindObjectsOfType<FallingObjectsTrap>())
                Say(t, Racer(t), t.doorRigidBodies[0].isKinematic ? "shut" : t.doorRigidBodies.All(rb => rb.transform.position.y <= t.transform.position.y + 0.15f) ? "bodies down" : "bodies falling");
            foreach (var h in FindObjectsOfType<Helicopter>())
                Say(h, h.GetComponentInParent<PlayerBase>(), h.GetComponent<Animator>().bools.TryGetValue("IsEffectActive", out var on) && on ? "floats (IsEffectActive)" : "no float");
        }

        void Say(Component prop, PlayerBase racer, string what)
        {
            // A prop's first state is stored without printing, except for bridges, whose build is
            // printed at once. After that, only a change to a non-null state prints. For example,
            // an elevator reads down (silent), then null, then "platform up", which prints.
            bool first = !shown.TryGetValue(prop, out var was);
            shown[prop] = what;
            if (what != null && what != was && (!first || prop is Bridge))
                System.Console.WriteLine($"[host] frame {Time.frameCount}: {prop.name} in {racer?.name}'s lane: {what}");
        }

        void Report(PlayerBase racer)
        {
            // An absent or inactive racer, such as a level without an opponent, is skipped.
            if (racer == null || !racer.gameObject.activeInHierarchy) return;
            var t = racer.transform;
            // A robot foot's first contact, which the game makes a thrust (Racing moves the racer by the velocity it adds), and what it met.
            if (racer.RightHand != null && racer.RightHand.GetComponent<RobotFoot>() is RobotFoot foot && feet.Add(foot))
                foot.OnFootCollision += hit => { if (pushed.Add(racer)) System.Console.WriteLine($"[host] frame {Time.frameCount}: {racer.name} pushed by its robot feet on {hit.collider.name} at x={hit.point.x:0}"); };
            float now = t.position.x;
            // On a racer's first step the previous x is its current x, so nothing can be crossed
            // until it has moved.
            if (!lastX.TryGetValue(racer, out float before)) before = now;
            lastX[racer] = now;
            // The contact collider is the racer's first collider on layer 9, the Body set by
            // Register.
            var contact = racer.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.gameObject.layer == Props.PlayerLayer);
            var level = racer.GetComponentInParent<Level>();
            // Only forward motion along +x passes props. Standing still or moving back sends
            // nothing.
            if (now <= before || contact == null || level == null) return;
            foreach (var e in level.GetComponentsInChildren<Raltato.Elevator>()) Pass(e, before, now, contact, "OnTriggerEnter", contact);
            foreach (var w in level.GetComponentsInChildren<RollingWheel>()) Pass(w, before, now, contact, "OnTriggerEnter", contact);
            // Only props inside the racer's own level are checked. The activator gets a Collision
            // built around the racer's contact collider.
            foreach (var f in level.GetComponentsInChildren<FallingObjectsActivator>()) Pass(f, before, now, contact, "OnCollisionEnter", new Collision { collider = contact });
        }

        static void Pass(Component prop, float before, float now, Collider contact, string message, object arg)
        {
            float x = prop.transform.position.x;
            // The range is open at before and closed at now, so a prop exactly at a step boundary
            // is hit in one step only. For example, before 9.8 and now 10.1 with the prop at x =
            // 10 sends once, and the next step starts above 10.
            if (before < x && x <= now)
            {
                System.Console.WriteLine($"[host] frame {Time.frameCount}: contact {contact.GetComponentInParent<PlayerBase>().name} with {prop.name} at x={x:0}");
                Engine.SendMessage(prop.gameObject, message, arg);
            }
        }
    }
}
