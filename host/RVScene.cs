// The rewarded-video canvas, a child of the menu canvas and kept with it: RVWrapper
// with its three modules, named as the buttons ask for them (WheelOfFortune, FreeChest,
// ChestRoom), their state listeners, visuals and buttons; the reward-picker data (coin packs and
// a skin) as Resources "Data" assets; the level key prefab that the pool manager spawns. Animation
// clips don't play here: AnimationClips fires the events a clip holds once its trigger is set.
using System;
using System.Collections;
using System.Collections.Generic;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.Common;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using TalraTia.Tech.WheelOfFortune;
using TalraTia.Tool.DalmevanTuneHelper;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FreeChestModule = TalraTia.Tech.FreeChest.FreeChest;
using ChestCallback = TalraTia.Tech.FreeChest.ChestCallback;
using Object = UnityEngine.Object;

namespace Host
{
    public static class RVScene
    {
        public const int SkinId = 20;

        static T Make<T>(GameObject parent, string name) where T : Component => Prefab.Child<T>(parent ? parent.transform : null, name);

        /// <summary>Builds the RV canvas under the menu canvas; the modules open with RVWrapper.Show(name).</summary>
        public static RVWrapper Build(Assets assets, MenuScene.Menus m)
        {
            Resources.Register("DalmevanTuneSettings", ScriptableObject.CreateInstance<DalmevanTuneSettingsData>());
            var skin = ScriptableObject.CreateInstance<Skin>();
            skin.name = "Skin Helmet";
            skin.id = SkinId;
            Resources.Register("Data/" + skin.name, skin);
            // The shop counts the skins the chest room gives (its best reward).
            Object.FindObjectOfType<TalraTia.Tool.Shop.Shop>(true).chestRoomSkins.Add(skin);
            // Packs 101-108 hold coins, 110 the skin.
            var packs = new List<Candidate>();
            int[] coins = { 25, 50, 75, 100, 150, 200, 300, 500 };
            for (int i = 0; i <= coins.Length; i++)
            {
                var pack = ScriptableObject.CreateInstance<Reward>();
                pack.id = i < coins.Length ? 101 + i : 110;
                pack.name = pack.packName = i < coins.Length ? coins[i] + " coins" : "Helmet";
                pack.contents.Add(i < coins.Length ? new PackContent(1, coins[i]) : new PackContent(SkinId, 1));
                Resources.Register("Data/" + pack.name, pack);
                packs.Add(new Candidate(pack.id, 10));
            }

            var wrapper = Make<RVWrapper>(m.menuManager.gameObject, "RVWrapper");
            wrapper.canvas = Make<RectTransform>(wrapper.gameObject, "RVCanvas").gameObject;
            wrapper.canvas.SetActive(false);
            wrapper.objectToToggle.Add(m.panelInGame.gameObject);
            wrapper.CoinParent = Make<RectTransform>(wrapper.canvas, "Coins");
            wrapper.CoinDestination = Make<RectTransform>(wrapper.canvas, "CoinDestination");

            // The wheel: its slices, cursor and lamps; the spin button shows while it is Ready.
            var wheel = Module<WheelOfFortune>(assets, wrapper, "WheelOfFortune", packs.GetRange(0, 5), packs[8]);
            var visual = Make<WheelOfFortuneVisual>(wheel.gameObject, "Visual");
            Assets.Set(visual, "module", wheel);
            var look = assets.Get<WheelOfFortuneVisualData>("WheelOfFortuneVisual");
            look.sliceColor = new[] { Color.red, Color.yellow, Color.blue };
            look.sliceOffset = 10; look.sliceIconsOffset = 150; look.sliceTextsOffset = 200;
            Assets.Set(visual, "visual", look);
            Assets.Set(visual, "sequence", assets.Get<WheelOfFortuneSequenceData>("WheelOfFortuneSequence"));
            Assets.Set(visual, "prefab", Engine.Asset(() =>
            {
                var slice = Make<WheelOfFortuneSlice>(null, "Slice");
                foreach (var f in new[] { "image", "imageOverlay", "rewardIcon" }) Assets.Set(slice, f, Make<Image>(slice.gameObject, f));
                Assets.Set(slice, "label", Make<TextMeshProUGUI>(slice.gameObject, "label"));
                return slice.gameObject;
            }));
            var background = Make<RectTransform>(visual.gameObject, "Background");
            background.sizeDelta = new Vector2(1024, 1024);
            Assets.Set(visual, "canvasGroupBackground", background);
            Assets.Set(visual, "sliceRoot", Make<RectTransform>(background.gameObject, "Slices"));
            Assets.Set(visual, "cursorRoot", Make<RectTransform>(visual.gameObject, "Cursor"));
            Assets.Set(visual, "lampsAnimator", Make<Animator>(visual.gameObject, "Lamps"));
            Assets.Set(visual, "particlesReward", Make<ParticleSystem>(visual.gameObject, "Particles"));
            Panel(wheel, RVModuleState.Ready, Prefab.Button(wheel.transform, "WheelOfFortuneSpin", wheel.Play).gameObject);
            Hub(wheel, ("ButtonRV", new[] { RV(wheel), Handler<ButtonStandard>(wheel, "WheelOfFortuneNoThanks", wrapper.Hide) }));

            // The free chest: its animator's "OpenIt" clip ends with the chest's callback.
            var free = Module<FreeChestModule>(assets, wrapper, "FreeChest", packs.GetRange(0, 4), packs[7]);
            var chest = Make<Animator>(free.gameObject, "Chest");
            Assets.Set(free, "animator", chest);
            Assets.Set(free, "animationCallback", chest.gameObject.AddComponent<ChestCallback>());
            chest.gameObject.AddComponent<AnimationClips>().clips["OpenIt"] = (1.5f, "AnimationComplete");
            Panel(free, RVModuleState.Idle, Prefab.Button(free.transform, "FreeChestOpen", free.Play).gameObject);
            Hub(free, ("ButtonRV", new[] { RV(free), Handler<ButtonStandard>(free, "FreeChestNoThanks", free.TurnDownRV) }));

            // The chest room: nine chests, three keys, the best reward; its clips reveal the content.
            var room = Module<ChestRoom>(assets, wrapper, "ChestRoom", packs.GetRange(0, 8), packs[8]);
            room.keyArea = Make<KeyArea>(room.gameObject, "Keys");
            room.keyArea.keyPrefab = Engine.Asset(() =>
            {
                var key = Make<KeyVisual>(null, "Key");
                key.image = key.gameObject.AddComponent<Image>();
                key.fadeLight = Make<Image>(key.gameObject, "fadeLight");
                return key;
            });
            room.bestRewardArea = Make<BestRewardArea>(room.gameObject, "BestReward");
            room.bestRewardArea.image = room.bestRewardArea.gameObject.AddComponent<Image>();
            room.chestArea = Make<ChestArea>(room.gameObject, "Chests");
            room.chestArea.chestGrid = Make<RectTransform>(room.chestArea.gameObject, "Grid").gameObject;
            room.chestArea.chest = Engine.Asset(() =>
            {
                var c = Make<Chest>(null, "Chest");
                c.gameObject.AddComponent<Button>();
                c.gameObject.AddComponent<Numbered>();
                c.chestVisual = c.gameObject.AddComponent<ChestVisual>();
                c.chestVisual.animator = c.gameObject.AddComponent<Animator>();
                c.gameObject.AddComponent<ChestAnimationTrigger>();
                c.gameObject.AddComponent<AnimationClips>().clips["Open"] = (1f, "ReadyToHide");
                c.chestHidderBig = Hidder("ChestHidderBig");
                c.chestHidderText = Hidder("ChestHidderText");
                return c;
            });
            Hub(room, ("ButtonRV", new[] { RV(room) }), ("ButtonContinue", new[] { Handler<ButtonStandard>(room, "ChestRoomContinue", wrapper.Hide) }));
            return wrapper;
        }

        static T Module<T>(Assets assets, RVWrapper wrapper, string name, List<Candidate> packs, Candidate best) where T : RVModule
        {
            var module = Make<T>(wrapper.canvas, name);
            assets.Wire(module);
            var data = assets.Get<RewardPickerData>(name + "Picker");
            data.bestRewardCandidate = best;
            data.rewardCandidates = packs;
            Assets.Set(module, "data", data);
            Assets.Set(module, "animationSource", wrapper.CoinParent);
            Assets.Set(module, "animationDestination", wrapper.CoinDestination);
            module.itemClaimer = Make<ItemClaimer>(module.gameObject, "ItemClaimer");
            module.itemClaimer.icon = module.itemClaimer.gameObject.AddComponent<Image>();
            module.itemClaimer.button = Make<Button>(module.itemClaimer.gameObject, name + "Claim");
            module.itemClaimer.gameObject.SetActive(false);
            module.buttonHub = Make<ButtonHub>(module.gameObject, "Buttons");
            wrapper.rvModules.Add(module);
            return module;
        }

        static T Handler<T>(RVModule module, string name, UnityAction onClick) where T : ButtonHandler
        {
            var button = Prefab.Button(module.buttonHub.transform, name, onClick);
            var handler = button.gameObject.AddComponent<T>();
            handler.button = button;
            button.gameObject.SetActive(false);
            return handler;
        }

        // The video button: its result goes to the module's RVCompleted.
        static ButtonHandler RV(RVModule module)
        {
            var rv = Handler<ButtonRV>(module, module.name + "RV", null);
            rv.onRewardedVideoCompleted.AddListener(module.RVCompleted);
            return rv;
        }

        static void Hub(RVModule module, params (string name, ButtonHandler[] buttons)[] states)
        {
            module.buttonHub.states = new List<State>();
            foreach (var (name, buttons) in states)
                module.buttonHub.states.Add(new State { name = name, buttonHandlers = new List<ButtonHandler>(buttons) });
        }

        static void Panel(RVModule module, RVModuleState state, GameObject root)
        {
            var listener = module.gameObject.AddComponent<RVModuleListener>();
            Assets.Set(listener, "module", module);
            listener.displayPairs = new[] { new DisplayPair { root = root, state = state } };
            root.SetActive(false);
        }

        static GameObject Hidder(string name)
        {
            var h = Make<ChestHidder>(null, name);
            h.animator = h.gameObject.AddComponent<Animator>();
            h.text = Make<TextMeshProUGUI>(h.gameObject, "text");
            h.image = Make<Image>(h.gameObject, "image");
            h.gameObject.AddComponent<AnimationClips>().clips["Open"] = (0.5f, "OnOpened");
            return h.gameObject;
        }

        /// <summary>The session's visit to the modules, opened as the home screen's buttons open them:
        /// the wheel spun and its video watched, the free chest opened and its video turned down.</summary>
        public static void Session(Action<string> log, Action<string, Func<bool>, float> wait)
        {
            double Coins() => CurrencyManager.Instance.MainCurrency.currentAmount;
            Button Find(string name) => Array.Find(Object.FindObjectsOfType<Button>(), b => b.name == name && b.tappable);
            void Tap(string name, float seconds)
            {
                wait(name, () => Find(name) != null, seconds);
                log($"tap {name} (main currency {Coins()})");
                Find(name).Press();
            }
            var wrapper = RVWrapper.Instance;
            foreach (var (module, open, decline) in new[] { ("WheelOfFortune", "WheelOfFortuneSpin", "WheelOfFortuneRV"), ("FreeChest", "FreeChestOpen", "FreeChestNoThanks") })
            {
                log($"show {module}");
                wrapper.Show(module);
                Tap(open, 2);
                wait("the reward", () => Find(module + "RV") != null || Find(module + "Claim") != null, 15);
                Tap(Find(module + "Claim") != null ? module + "Claim" : decline, 1);
                wait(module + " closed", () => !wrapper.canvas.activeSelf, 10);
                log($"{module} closed: main currency {Coins()}");
            }
        }

        /// <summary>The chest room that a level end opens once the keys are there: a chest a tap (a
        /// skin claimed, the video's keys taken when offered) until the continue button leaves it.</summary>
        public static void Room(Action<string> log, Action<string, Func<bool>, float> wait)
        {
            Button Find(string name) => Array.Find(Object.FindObjectsOfType<Button>(), b => b.name == name && b.tappable);
            log("chest room opened");
            for (int i = 0; Find("ChestRoomContinue") == null && i < 40; i++, Engine.RunSeconds(1.5f))
                (Find("ChestRoomClaim") ?? Find("ChestRoomRV") ?? Array.Find(Object.FindObjectsOfType<Chest>(), c => !c.isOpen)?.GetComponent<Button>())?.Press();
            wait("the chest room's continue button", () => Find("ChestRoomContinue") != null, 1);
            log($"chest room: continue (main currency {CurrencyManager.Instance.MainCurrency.currentAmount})");
            Find("ChestRoomContinue").Press();
        }

        /// <summary>The key a level spawns: its model, its letters (hidden) and its trigger.</summary>
        public static GameObject Key() => Engine.Asset(() =>
        {
            var go = new GameObject("KeyCollectable");
            go.AddComponent<BoxCollider>().isTrigger = true;
            var key = go.AddComponent<KeyObject3DInGame>();
            key.keyGO = new GameObject("key");
            key.keyGO.transform.SetParent(go.transform, false);
            key.keyRenderer = key.keyGO.AddComponent<MeshRenderer>();
            foreach (var f in new[] { "bGO", "oGO", "nGO", "uGO", "sGO" })
            {
                var letter = new GameObject(f);
                letter.transform.SetParent(go.transform, false);
                letter.SetActive(false);
                Assets.Set(key, f, letter);
            }
            return go;
        });
    }

    /// <summary>Plays an animator's clips as far as the game sees them: once a trigger is set, the
    /// event at the end of its clip reaches the object's components after the clip's length.</summary>
    public class AnimationClips : MonoBehaviour
    {
        public Dictionary<string, (float length, string evt)> clips = new Dictionary<string, (float, string)>();
        int seen;

        void Update()
        {
            var triggers = GetComponent<Animator>().triggers;
            for (; seen < triggers.Count; seen++)
                if (clips.TryGetValue(triggers[seen], out var clip)) StartCoroutine(Fire(clip.length, clip.evt));
        }

        IEnumerator Fire(float length, string evt)
        {
            yield return new WaitForSeconds(length);
            Engine.SendMessage(gameObject, evt);
        }
    }

    /// <summary>Names a copy by its place among its siblings (Chest1, Chest2...), as the player
    /// tells the chests of a grid apart by where they are.</summary>
    public class Numbered : MonoBehaviour
    {
        void Awake() => name = name.Replace("(Clone)", "") + (transform.GetSiblingIndex() + 1);
    }
}
