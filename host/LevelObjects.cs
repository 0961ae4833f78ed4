// The level objects from level 3 on, as the level prefabs held them: portions with a booster, a
// spike, a treadmill, water, a collapsing ground, a coin button and a slow-motion sign, each with
// its Item; a bonus level every fifth level; a finish portion whose EndGameSelector picks the
// chest, ski-jump or podium finale by the AB flags (`--ab NAME` forces one on). Also the engine's
// part for them in the race (contacts, velocities, falls, the ski-jump's flight), the FX prefabs
// of the pool, and the new-item and level-feature preview panels of the menu canvas.
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Spline;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TalroDor.Internal.UI.Preview3D;
using TalroDor.SymmetryDrawing;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class LevelObjects
    {
        /// <summary>AB flags (GlobalBool names) the host forces on, e.g. _ABT_120_ENDGAME_ALL.</summary>
        public static readonly List<string> forcedFlags = new List<string>();
        /// <summary>Legs reaching less than this stay low enough to touch a spike.</summary>
        public const float SpikeHeight = 1.2f;
        public const int BonusFrequency = 5, LegsLayer = 9;
        static Assets assets;
        static GameObject G(GameObject p, string n, float x, float y = 0) => MainScene.Child(p, n, new Vector3(x, y, 0));

        public static void Register(Assets a, LEVELS list, LevelPortion start, LevelPortion middle, GameObject opponent)
        {
            assets = a;
            // A forced flag is a validated AB test, no longer a running one: the game's AB start sets it on.
            var ab = assets.Get<TalroDor.Internal.ABTests.AAABTests>("AAABTests");
            var forced = forcedFlags.Select(assets.Get<GlobalBool>).ToArray();
            GlobalBool[] Tests(string list) => (GlobalBool[])Assets.Field(ab.GetType(), list).GetValue(ab) ?? new GlobalBool[0];
            Assets.Set(ab, "RunningABTests", Tests("RunningABTests").Except(forced).ToArray());
            Assets.Set(ab, "ValidatedABTests", Tests("ValidatedABTests").Concat(forced).ToArray());
            Engine.Asset(() => Smiley(opponent));
            var finish = Finish();
            list.levels.Add(Level("Level 3", start, Portion("Collapse and coin button", (ITEM_TYPE.GROUND_COLLAPSE, Collapse), (ITEM_TYPE.COIN_BUTTON, CoinButton)), finish));
            list.levels.Add(Level("Level 4", start, Portion("Treadmill", (ITEM_TYPE.TREADMILL, Treadmill)), Portion("Water", (ITEM_TYPE.WATER, Water)), finish));
            list.levels.Add(Level("Level 6", start, Portion("Booster and spikes", (ITEM_TYPE.BOOSTER, Booster), (ITEM_TYPE.SPIKES, Spike)), finish));
            list.levels.Add(Level("Level 7", start, Portion("SlowMotionSign", (null, Sign)), middle, finish));
            var bonus = Level("Bonus level", start, middle, finish);
            bonus.isBonusLevel = true;
            list.levelBonus.Add(bonus);
            assets.Get<GlobalInt>("levelBonusFrequency").value = BonusFrequency;
        }

        // The smiley over the opponent (AB SmileyOpponent): the race's start, the crown's rank
        // changes and the line.
        static SmileyManager Smiley(GameObject opponent)
        {
            var go = G(opponent, "Smiley", 0, 2);
            var s = go.AddComponent<SmileyManager>();
            s.AnimatedTr = G(go, "animated", 0).transform;
            s.SpriteRenderer = s.AnimatedTr.gameObject.AddComponent<SpriteRenderer>();
            s.Config = ScriptableObject.CreateInstance<SmileyConfig>();
            List<Sprite> Sprites(string n) => new List<Sprite> { new Sprite { name = n } };
            s.Config.GameStartedSmileys = Sprites("go");
            s.Config.PlayerGetFirstSmileys = Sprites("sad");
            s.Config.OpponentGetFirstSmileys = Sprites("happy");
            MainScene.On(go, assets.Get<AAGameEvent>("raceIsStartedEvent"), s.OnGameStarted);
            MainScene.On(go, assets.Get<AAGameEventInt>("OnPlayerRankingInRaceChanged"), s.OnRankChanged);
            MainScene.On(go, assets.Get<AAGameEventBool>("enteringFinishLine"), s.OnFinished);
            return s;
        }

        internal static Level Level(string name, params LevelPortion[] portions) => Engine.Asset(() =>
        {
            var level = MainScene.Level(name, portions);
            level.allItems = level.getListAllItems();
            return level;
        });

        /// <summary>A portion with a checkpoint and these objects, each with its Item (when typed).</summary>
        internal static LevelPortion Portion(string name, params (ITEM_TYPE? item, System.Func<GameObject, GameObject> make)[] objects) => Engine.Asset(() =>
        {
            var p = MainScene.Portion(name, true, false, false);
            foreach (var (item, make) in objects)
            {
                var go = make(p.gameObject);
                if (item == null) continue;
                var i = go.AddComponent<Item>();
                i.itemType = item.Value;
                i.gameObjectToShowInUI = Visual(go.name + " preview", Vector3.one);
                p.getLevelPortionItems().Add(i);
            }
            return p;
        });

        internal static GameObject Visual(string name, Vector3 size, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = parent == null ? new GameObject(name) : G(parent, name, x, y);
            go.AddComponent<MeshFilter>().sharedMesh = MainScene.Box(size);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { color = Color.white };
            return go;
        }

        internal static BoxCollider Trigger(GameObject go, Vector3 size)
        {
            var c = go.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = true;
            return c;
        }

        // ---- the objects ------------------------------------------------------------------------

        static GameObject Booster(GameObject p)
        {
            var go = Visual("Booster", new Vector3(2, 0.2f, 3), p, 8);
            Trigger(go, new Vector3(2, 1, 3));
            var b = go.AddComponent<BoosterScript>();
            b.BoostPower = 8;
            b.objectToHide = G(go, "arrows", 0);
            return go;
        }

        static GameObject Spike(GameObject p)
        {
            var go = Visual("Spikes", new Vector3(1, 0.8f, 3), p, 12, 0.4f);
            Trigger(go, new Vector3(1, 0.8f, 3));
            go.AddComponent<SpikeScript>();
            return go;
        }

        static GameObject Treadmill(GameObject p)
        {
            var go = G(p, "Treadmill", 0);
            var t = go.AddComponent<TalroDor.DrawClimber.Treadmill>();
            var curve = G(go, "curve", 0).AddComponent<BezierCurve>();
            foreach (var x in new[] { 4f, 16f })
            {
                var node = G(curve.gameObject, "node", x);
                G(node, "control start", 2).AddComponent<BezierControlNode>();
                G(node, "control end", -2).AddComponent<BezierControlNode>();
                node.AddComponent<BezierNode>();
            }
            t.bezierCurve = curve;
            t.meshPrefab = new List<GameObject> { Engine.Asset(() => Visual("Treadmill part", new Vector3(1, 0.2f, 3))) };
            t.doAnimation = true;
            t.AnimationSpeed = 3f;
            t.velocityRatio = 3f;
            t.velocityDuration = 0.5f;
            t.scaleTimeRatio = 0.2f;
            MainScene.On(go, assets.Get<AAGameEvent>("soUpdateEvent"), t.DoUpdate);
            return go;
        }

        static GameObject Water(GameObject p)
        {
            var go = Visual("Water", new Vector3(10, 0.1f, 3), p, 10, -0.2f);
            go.transform.localScale = new Vector3(1, 10, 1);
            Trigger(go, new Vector3(10, 0.3f, 3));
            var w = go.AddComponent<TalroDor.DrawClimber.Water>();
            w.waterFlow = new Vector3(8, 0, 0);
            w.verticalPressure = 0.5f;
            w.waterCollider = Trigger(G(p, "Water volume", 10, 1), new Vector3(10, 8, 6));
            MainScene.On(go, assets.Get<AAGameEvent>("soUpdateEvent"), w.DoUpdate);
            return go;
        }

        static GameObject Collapse(GameObject p)
        {
            var go = Visual("Collapsing ground", new Vector3(8, 0.5f, 3), p, 10, -0.25f);
            Trigger(go, new Vector3(8, 1, 3));
            var body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            go.AddComponent<GroundCollapse>().rigidBody = body;
            return go;
        }

        static GameObject CoinButton(GameObject p)
        {
            var go = Visual("Coin button", new Vector3(1, 0.3f, 2), p, 16, 0.15f);
            go.AddComponent<BoxCollider>();
            go.AddComponent<CoinButtonScript>();
            return go;
        }

        static GameObject Sign(GameObject p)
        {
            var go = Visual("Slow-motion sign", new Vector3(0.2f, 3, 1), p, 6, 1.5f);
            var s = go.AddComponent<PanneauInGame>();
            s.collider = Trigger(go, new Vector3(0.2f, 3, 3));
            s.toDisableWhenStopSlowDown = new MonoBehaviour[0];
            MainScene.On(go, assets.Get<AAGameEvent>("stopDrawingEvent"), s.OnStopDrawing);
            return go;
        }

        // The finish portion with its finales: the selector shows the wall or one finale.
        static LevelPortion Finish() => Engine.Asset(() =>
        {
            var p = MainScene.Portion("Finish finales", false, false, true);
            var go = p.gameObject;
            var sel = go.AddComponent<EndGameSelector>();
            sel.DefaultWall = Visual("Wall", new Vector3(1, 6, 3), go, 19, 3);
            sel.DefaultArrivalLine = Visual("Arrival line", new Vector3(0.2f, 0.05f, 3), go, 16);
            var win = assets.Get<AAGameEvent>("onWinAnimationDone");
            var line = assets.Get<AAGameEventBool>("enteringFinishLine");

            var chestZone = G(go, "EndGameChest", 14);
            Trigger(chestZone, new Vector3(1, 4, 3));
            var chest = chestZone.AddComponent<EndGameChest>();
            chest.Chest = Visual("Chest", Vector3.one, chestZone, 5, 0.5f).transform;
            chest.ChestCollider = chest.Chest.gameObject.AddComponent<BoxCollider>();
            chest.GoldPile = G(chestZone, "Gold pile", 5).transform;
            chest.Anim = chest.Chest.gameObject.AddComponent<Animator>();
            chest.Particles = G(chestZone, "Particles", 5);
            chest.Particles.SetActive(false);
            chest.MainCamPos = G(chestZone, "Camera position", 0, 4).transform;
            chest.onWinAnimationDone = win;
            MainScene.On(chestZone, line, chest.OnPlayerReachEndLine);
            sel.ChestEndGame = chestZone;

            var jumpZone = G(go, "EndGameJump", 14);
            Trigger(jumpZone, new Vector3(1, 4, 3));
            var jump = jumpZone.AddComponent<EndGameJump>();
            jump.MinJumpPower = 500;
            jump.MaxJumpPower = 1000;
            jump.Clouds = G(jumpZone, "Clouds", 0);
            jump.BoostFX = G(jumpZone, "Boost FX", 0);
            jump.Arrivals = new List<EndGameJump.ArrivalDatas>();
            for (int i = 0; i < 4; i++)
            {
                var block = Visual("Arrival " + (i + 1), new Vector3(3.9f, 0.5f, 3), jumpZone, 8 + 4 * i);
                Trigger(block, new Vector3(3.9f, 1, 3));
                var arrival = block.AddComponent<EndGameJumpArrival>();
                arrival.CoinText = G(block, "coins", 0, 1).AddComponent<TextMeshPro>();
                arrival.BlocRenderer = block.GetComponent<MeshRenderer>();
                arrival.ReachedFX = new List<GameObject> { G(block, "FX", 0) };
                arrival.ReachedFX[0].SetActive(false);
                jump.Arrivals.Add(new EndGameJump.ArrivalDatas { Arrival = arrival, Coins = 10 * (i + 1), InactiveColor = Color.gray, ActiveColor = Color.yellow });
            }
            var takeOff = G(jumpZone, "Ramp end", 4);
            Trigger(takeOff, new Vector3(0.5f, 4, 3));
            takeOff.AddComponent<EndGameJumpStart>().EndGameJump = jump;
            jump.onWinAnimationDone = win;
            MainScene.On(jumpZone, assets.Get<UpdateBoolEvent>("OnUpdate"), jump.ONUpdate);
            sel.JumpEndGame = jumpZone;

            var podiumZone = G(go, "EndGamePodium", 15);
            Trigger(podiumZone, new Vector3(1, 4, 3));
            var podium = podiumZone.AddComponent<EndGamePodium>();
            podium.Trophy = Visual("Trophy", Vector3.one, podiumZone, 4, 1).AddComponent<Animator>();
            podium.FinalPos = G(podiumZone, "Final position", 4, 2).transform;
            podium.Stair1Pos = G(podiumZone, "Stair 1", 2).transform;
            podium.Stair2Pos = G(podiumZone, "Stair 2", 3).transform;
            podium.MainCamPos = G(podiumZone, "Camera position", 0, 4).transform;
            podium.FirstElements = new List<GameObject> { G(podiumZone, "First", 4) };
            podium.SecondElements = new List<GameObject> { G(podiumZone, "Second", 4) };
            podium.OnTouchFX = new List<GameObject> { G(podiumZone, "Confetti", 4) };
            podium.onWinAnimationDone = win;
            MainScene.On(podiumZone, line, podium.OnPlayerReachEndLine);
            sel.PodiumEndGame = podiumZone;
            return p;
        });

        // ---- the scene's parts --------------------------------------------------------------------

        /// <summary>The pool's FX prefabs; the legs' splines put their colliders on the legs' layer.</summary>
        public static void Pool(AAPoolManager pool)
        {
            ((Spline)Assets.Field(typeof(AAPoolManager), "splinePrefab").GetValue(pool)).GetComponent<MeshAlongSplineV2>().layerForColliders = 1 << LegsLayer;
            foreach (var f in new[] { "boostFXPrefab", "coinCollectedFXPrefab", "deathFXPrefab" })
                Assets.Set(pool, f, Engine.Asset(() => assets.Add<TimedFXPoolObject>(new GameObject(f.Replace("Prefab", "")))));
        }

        /// <summary>The main scene's new-item controller, wired to the menu canvas's panel.</summary>
        public static void NewItems(PanelNewItemUnlockedControllerSO controller)
        {
            var panel = Resources.FindObjectsOfTypeAll<PanelNewItemUnlocked>().FirstOrDefault();
            if (panel == null) { controller.myGameObject = MainScene.Child(controller.gameObject, "container"); return; }
            controller.panelNewItemUnlocked = panel;
            controller.myGameObject = (GameObject)Assets.Field(typeof(PanelNewItemUnlocked), "container").GetValue(panel);
            panel.gameObject.SetActive(true);
        }


        /// <summary>The new-item panel (woken by the first main scene, which holds its controller),
        /// the level-feature preview panel on its open events, and the bonus level's banner.</summary>
        public static void Panels(Assets a, GameObject canvas, MenuScene.Menus m)
        {
            UIPanelInGame inGame = m.panelInGame;
            var items = Prefab.Child<RectTransform>(canvas.transform, "PanelNewItemUnlocked").gameObject;
            items.SetActive(false);
            var panel = items.AddComponent<PanelNewItemUnlocked>();
            var container = Prefab.Child<RectTransform>(items.transform, "container").gameObject;
            Assets.Set(panel, "container", container);
            Assets.Set(panel, "containerGO", container);
            Assets.Set(panel, "text", Prefab.Child<Text>(container.transform, "text"));
            Assets.Set(panel, "radialImages", new List<Image> { Prefab.Child<Image>(container.transform, "radial") });
            Assets.Set(panel, "objectToShowParent", Prefab.Child<RectTransform>(container.transform, "object"));
            Prefab.Button(container.transform, "NewItemClose", panel.Close);

            var preview = Prefab.Child<RectTransform>(canvas.transform, "LevelFeaturePreviewPanel").gameObject;
            var p = preview.AddComponent<UILevelFeaturePreviewPanel>();
            foreach (var f in new[] { "nextFeature", "laterFeature" })
            {
                var e = Prefab.Child<UIFeatureElement>(preview.transform, f);
                Assets.Set(e, "title", Prefab.Child<TextMeshProUGUI>(e.transform, "title"));
                Assets.Set(p, f, Prefab.Fill(a, e, 2));
            }
            Prefab.Fill(a, p, 1);
            // The game shows the panel not interactable: the close button's own group ignores it.
            Prefab.Button(((CanvasGroup)Assets.Field(typeof(UIPanelContainer), "canvasGroup").GetValue(p)).transform, "FeaturePreviewClose", p.DOCLOSELevelFeaturePreviewPanel)
                .gameObject.AddComponent<CanvasGroup>().ignoreParentGroups = true;
            MainScene.On(preview, a.Get<AAGameEventGameObject>("DOOPENLevelFeaturePreviewPanel"), p.DOOPENLevelFeaturePreviewPanel);
            MainScene.On(preview, a.Get<AAGameEventGameObject>("DOOPENLevelFeaturePreviewPanelLATER"), p.DOOPENLevelFeaturePreviewPanelLATER);

            inGame.uiBandeau.gameObject.AddComponent<CanvasGroup>();
            MainScene.On(canvas, a.Get<AAGameEvent>("onWinAnimationDone"), () => Say("the finale is played: onWinAnimationDone raised"));
            m.menuManager.uiBonusLevelAnimEvent.AddListener(inGame.DOUIBonusLevelAnim);
            m.menuManager.uiBonusLevelAnimEvent.AddListener(() => System.Console.WriteLine($"[host] bonus level: its banner shows ({inGame.uiBandeau.name} active {inGame.uiBandeau.gameObject.activeInHierarchy})"));
            if (assets != null) Assets.Set(m.rewardManager, "coin3DPrefab", MainScene.Coin());
        }

        // ---- the engine's part in the race --------------------------------------------------------

        static readonly Dictionary<PlayerBase, float> flying = new Dictionary<PlayerBase, float>();
        static readonly Dictionary<PlayerBase, Vector3> rolled = new Dictionary<PlayerBase, Vector3>();
        static readonly Dictionary<TreadmillPart, (Vector3 before, Vector3 now, int frame)> belt = new Dictionary<TreadmillPart, (Vector3, Vector3, int)>();

        /// <summary>Each fixed step: the falling grounds fall; the racer's body reports its rolling
        /// speed as its x velocity and moves on by what the game changed in it during the frame (never
        /// backwards), falls until its lowest part meets the ground, or flies off the ski-jump's ramp.</summary>
        public static void Move(PlayerBase racer, Rigidbody body)
        {
            float dt = Time.fixedDeltaTime;
            var level = racer.GetComponentInParent<Level>();
            if (level == null) return;
            if (Time.timeScale != scale) Say($"time scale {scale = Time.timeScale}");
            bool legless = body.isKinematic && racer.GetComponentInChildren<Arm>() == null;
            Note(body, legless, $"{racer.name} {(legless ? "has no legs" : "rolls again")} at x={racer.transform.position.x:0}");
            foreach (var g in level.GetComponentsInChildren<GroundCollapse>())
                if (Note(g, !g.rigidBody.isKinematic, $"{g.name} (lane z={g.transform.position.z:0}) {(g.rigidBody.isKinematic ? "is back" : "falls")}"))
                {
                    g.rigidBody.velocity += Vector3.down * 9.81f * dt;
                    g.transform.position += g.rigidBody.velocity * dt;
                }
            if (body.isKinematic) { bins.Remove(racer); body.velocity = Vector3.zero; return; }
            var t = racer.transform;
            if (flying.TryGetValue(racer, out float ground))
            {
                body.velocity += Vector3.down * 9.81f * dt;
                t.position += new Vector3(body.velocity.x, body.velocity.y, 0) * dt;
                if (t.position.y > ground) return;
                t.position = new Vector3(t.position.x, ground, t.position.z);
                body.velocity = Vector3.zero;
                flying.Remove(racer);
                var block = level.GetComponentsInChildren<EndGameJumpArrival>().FirstOrDefault(j => Mathf.Abs(j.transform.position.x - t.position.x) <= 2f);
                System.Console.WriteLine($"[host] frame {Time.frameCount}: {racer.name} lands at x={t.position.x:0}" + (block != null ? " on " + block.name : ""));
                if (block != null) Engine.SendMessage(block.gameObject, "OnTriggerEnter", racer.GetComponentInChildren<Collider>());
                return;
            }
            // x: where the body was after the last step; y: the speed it reported then (the
            // rolling, at most the game's velocity limit); z: the ground's lift it reported then.
            var last = rolled.TryGetValue(racer, out var l) ? l : new Vector3(t.position.x, 0, 0);
            float roll = Mathf.Clamp(t.position.x - last.x, 0f, 1f) / dt;
            t.position += Vector3.right * Mathf.Max(-roll, body.velocity.x - last.y) * dt;
            // A treadmill's part under the racer carries it along (friction).
            foreach (var part in Parts(level))
            {
                var p = part.transform.position;
                if (!belt.TryGetValue(part, out var b) || b.frame != Time.frameCount) belt[part] = b = (b.now, p, Time.frameCount);
                float dx = b.now.x - b.before.x;
                if (Mathf.Abs(p.z - t.position.z) < 2f && Mathf.Abs(p.x - t.position.x) < 0.6f && Mathf.Abs(dx) < 0.5f) t.position += Vector3.right * dx;
            }
            float speed = Mathf.Min(roll, assets.Get<GlobalVector3>("velocityLimits").value.z);
            // y: it falls by its body's speed (gravity's and what the game changed) until its lowest
            // part meets the solid ground under it (a box on its ground layers, below its centre),
            // which holds it up or lifts it as its legs turn; a lift is reported, not carried on.
            var all = racer.GetComponentsInChildren<MeshRenderer>().Select(r => r.bounds).Aggregate((a, n) => { a.Encapsulate(n); return a; });
            float floor = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled && !c.isTrigger && (racer.layerMaskForGround & 1 << c.gameObject.layer) != 0)
                .Select(c => c.bounds).Where(g => g.max.y <= t.position.y && g.min.x <= all.max.x && all.min.x <= g.max.x && g.min.z <= t.position.z && t.position.z <= g.max.z)
                .Select(g => g.max.y).DefaultIfEmpty(float.MinValue).Max();
            float fall = (body.velocity.y - last.z - 9.81f * dt) * dt, lift = floor - all.min.y, dy = Mathf.Max(fall, lift);
            Note(t, fall > lift && (noted.Contains(t) || lift < -2f), $"{racer.name} {(fall > lift ? "falls" : "lands")} at x={t.position.x:0}, y={t.position.y:0.0}");
            t.position += Vector3.up * dy;
            body.velocity = new Vector3(speed, dy / dt, 0);
            rolled[racer] = new Vector3(t.position.x, speed, fall > lift ? 0 : dy / dt);
            // The player's pace over each half second (x: where it began), said when it changes.
            if (!racer.GetIsPlayer() || racer.hasEnteredFinishingLine || Time.frameCount % 30 != 0) return;
            var bin = bins.TryGetValue(racer, out var v) ? v : new Vector2(t.position.x, 0);
            float pace = (t.position.x - bin.x) / (30 * dt);
            if (bin.y > 2f && Mathf.Abs(pace - bin.y) > 0.15f * bin.y + 1f) Say($"{racer.name} {(pace > bin.y ? "speeds up" : "slows down")} at x={t.position.x:0}: {bin.y:0} -> {pace:0} a second");
            bins[racer] = new Vector2(t.position.x, pace);
        }

        static float scale = 1f;
        static readonly Dictionary<PlayerBase, Vector2> bins = new Dictionary<PlayerBase, Vector2>();
        static readonly HashSet<Object> noted = new HashSet<Object>();
        static void Say(string what) => System.Console.WriteLine($"[host] frame {Time.frameCount}: {what}");
        // Says a change once: true while on (logged when it turns on and when it turns off).
        static bool Note(Object o, bool on, string what)
        {
            if (on ? noted.Add(o) : noted.Remove(o)) Say(what);
            return on;
        }

        static TreadmillPart[] Parts(Level level) =>
            level.GetComponentInChildren<TalroDor.DrawClimber.Treadmill>() != null ? Object.FindObjectsOfType<TreadmillPart>() : new TreadmillPart[0];

        static bool Cross(GameObject target, float x, float before, float now, string message, object arg)
        {
            if (!(before < x && x <= now) || !target.activeInHierarchy) return false;
            System.Console.WriteLine($"[host] frame {Time.frameCount}: {message} {racerName} with {target.name} at x={x:0}");
            Engine.SendMessage(target, message, arg);
            return true;
        }

        static string racerName;
        static readonly HashSet<(PlayerBase, TreadmillPart)> touching = new HashSet<(PlayerBase, TreadmillPart)>();

        /// <summary>The contacts the level objects wait for, as the racer passes them.</summary>
        public static void Contacts(PlayerBase racer, Level level, float before, float now, Collider contact)
        {
            racerName = racer.name;
            var hit = new Collision { collider = contact };
            var arm = racer.GetComponentInChildren<Arm>();
            Collider legs = racer.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.gameObject.layer == LegsLayer) ?? contact;
            float X(Component c) => c.transform.position.x;
            foreach (var b in level.GetComponentsInChildren<BoosterScript>()) Cross(b.gameObject, X(b), before, now, "OnTriggerEnter", contact);
            if (arm == null || Racing.Reach(arm) < SpikeHeight)
                foreach (var s in level.GetComponentsInChildren<SpikeScript>()) Cross(s.gameObject, X(s), before, now, "OnTriggerEnter", contact);
            foreach (var s in level.GetComponentsInChildren<PanneauInGame>()) if (s.collider.enabled) Cross(s.gameObject, X(s), before, now, "OnTriggerEnter", contact);
            foreach (var c in level.GetComponentsInChildren<CoinButtonScript>()) Cross(c.gameObject, X(c), before, now, "OnCollisionEnter", hit);
            foreach (var w in level.GetComponentsInChildren<Water>())
            {
                var bounds = w.waterCollider.bounds;
                Cross(w.gameObject, bounds.min.x, before, now, "OnTriggerEnter", contact);
                Cross(w.gameObject, bounds.max.x, before, now, "OnTriggerExit", contact);
            }
            foreach (var g in level.GetComponentsInChildren<GroundCollapse>()) Cross(g.gameObject, g.GetComponent<Collider>().bounds.max.x, before, now, "OnTriggerExit", legs);
            // A treadmill's part touches the racer while it is under it (the parts move too).
            foreach (var part in Parts(level))
            {
                var d = part.transform.position - racer.transform.position;
                bool under = Mathf.Abs(d.z) < 2f && Mathf.Abs(d.x) < 0.6f;
                if (under && touching.Add((racer, part))) Engine.SendMessage(part.gameObject, "OnCollisionEnter", hit);
                else if (!under) touching.Remove((racer, part));
            }
            foreach (var c in level.GetComponentsInChildren<EndGameChest>())
            {
                Cross(c.gameObject, X(c), before, now, "OnTriggerEnter", contact);
                if (c.ChestCollider.enabled) Cross(c.gameObject, X(c.Chest), before, now, "OnCollisionEnter", hit);
            }
            foreach (var p in level.GetComponentsInChildren<EndGamePodium>())
            {
                Cross(p.gameObject, X(p), before, now, "OnTriggerEnter", contact);
                Cross(p.gameObject, X(p.Trophy), before, now, "OnCollisionEnter", hit);
            }
            foreach (var j in level.GetComponentsInChildren<EndGameJump>()) Cross(j.gameObject, X(j), before, now, "OnTriggerEnter", contact);
            foreach (var j in level.GetComponentsInChildren<EndGameJumpStart>())
                if (Cross(j.gameObject, X(j), before, now, "OnTriggerEnter", contact) && racer.GetComponent<Rigidbody>().velocity.y > 0) flying[racer] = racer.transform.position.y;
        }
    }
}
