// The rewarded-video modules on the host's RV canvas - the wheel of fortune, the free
// chest, the chest room - and the level key that opens the chest room.
using System;
using System.Linq;
using Host;
using TalraTia.Tech;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using TalraTia.Tech.WheelOfFortune;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Each test gets its own new prefs file through Fresh in the constructor and deletes it in
    /// Dispose, so progress, coins and skins start empty every time; most tests boot the main scene
    /// and open one module by name on the wrapper.
    /// </summary>
    public class RVModuleTests : EngineTest
    {
        /// <summary>
        /// Set by Show through Boot's out parameter; the chest room test reads the next-level event
        /// from it.
        /// </summary>
        Assets assets;
        double Coins => CurrencyManager.Instance.MainCurrency.currentAmount;
        RVWrapper Wrapper => RVWrapper.Instance;

        public RVModuleTests() => Fresh();
        /// <summary>
        /// Deletes the file that Fresh pointed BinaryPrefs at, so the next test's new path starts
        /// with nothing saved.
        /// </summary>
        public override void Dispose() { System.IO.File.Delete(BinaryPrefs.FilePath); base.Dispose(); }

        // A fresh save, and no chest room of an earlier test left on the chest room's static events.
        internal static void Fresh()
        {
            // A new GUID file name in the temp folder for each test, so no test reads coins or
            // collected skins saved by another.
            BinaryPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".prefs");
            // Assigning null drops every handler at once, not only the handlers one earlier room
            // added.
            ChestRoom.OnUseKey = null;
            ChestRoom.OnAskForReward = null;
            ChestRoom.OnTriggerItemAnimator = null;
        }

        /// <summary>
        /// Boots at the given level (2 unless told), asks the wrapper for the module by name, runs
        /// two frames and checks no exception was thrown; the return is whatever module the wrapper
        /// authorised, which callers cast to the type they expect.
        /// </summary>
        RVModule Show(string name, int level = 2)
        {
            RaceTests.Boot(level, out assets);
            Wrapper.Show(name);
            Engine.Run(2);
            Assert.Empty(Engine.exceptions);
            return Wrapper.rvModuleAuthorized;
        }

        // Steps frames until the condition holds, letting real time pass now and then for awaits.
        static void Until(Func<bool> condition, int frames = 3000)
        {
            // Stops as soon as the condition holds, so a met condition costs no frames; otherwise
            // it steps up to the frame limit (3000 by default).
            for (int i = 0; i < frames && !condition(); i++)
            {
                Engine.Step();
                // A 1 ms sleep on every 20th frame, starting with the first, so 3000 frames sleep
                // at most 150 times.
                if (i % 20 == 0) System.Threading.Thread.Sleep(1);
            }
            // Checked once more after the loop, so a condition still false after the last frame
            // fails the test.
            Assert.True(condition());
        }

        /// <summary>
        /// Lists only tappable buttons under the RVWrapper, giving what the module offers right
        /// now; the order follows FindObjectsOfType, so tests expecting two names sort them first.
        /// </summary>
        static string[] Buttons() => Object.FindObjectsOfType<Button>().Where(b => b.tappable && b.GetComponentInParent<RVWrapper>() != null).Select(b => b.name).ToArray();

        /// <summary>
        /// Unlike Buttons this searches every tappable button, not only the wrapper's, and First
        /// throws if none has the name.
        /// </summary>
        static void Tap(string name) => Object.FindObjectsOfType<Button>().First(b => b.name == name && b.tappable).Press();

        /// <summary>
        /// Reads the module's private overrides field and adds an inclusive exception for the pack,
        /// with -1 pick and show counts, so the next pick lands on that pack: pack 104 makes the
        /// spin pay 100 coins.
        /// </summary>
        static void Force(RVModule module, int packId) =>
            ((RewardPickerOverrides)module.Get("overrides")).list.Add(new PickingException { rewardId = packId, isInclusive = true, pickCount = -1, showCount = -1 });

        [Fact]
        public void WheelSpinLandsOnThePickedSlicePaysItAndTheVideoPaysTwiceMore()
        {
            var wheel = Show("WheelOfFortune");
            Assert.Equal(new[] { "WheelOfFortuneSpin" }, Buttons());
            var slices = wheel.GetComponentsInChildren<WheelOfFortuneSlice>();
            // The wheel's six slice ids, sorted so the slices' order in the hierarchy does not
            // matter.
            Assert.Equal(new[] { 101, 102, 103, 104, 105, 110 }, slices.Select(s => s.Candidate.id).OrderBy(i => i));
            Force(wheel, 104);
            Tap("WheelOfFortuneSpin");
            Until(() => wheel.State == RVModuleState.Complete && Buttons().Length == 2);
            var landed = slices.Single(s => s.Candidate.id == 104);
            // Adding 360 and taking the remainder keeps the cursor angle in the range 0 to 360,
            // the range the slice bounds are compared in.
            float angle = (wheel.GetComponentInChildren<WheelOfFortuneVisual>().Cursor.rotation.eulerAngles.z + 360) % 360;
            Assert.InRange(angle, landed.MinAngle, landed.MaxAngle);
            Assert.Equal(100.0, Coins);
            Assert.Equal(new[] { "WheelOfFortuneNoThanks", "WheelOfFortuneRV" }, Buttons().OrderBy(n => n));

            Tap("WheelOfFortuneRV");
            Until(() => !Wrapper.canvas.activeSelf);
            // The first spin paid 100; after the video the total is 300, the first prize plus
            // twice as much again.
            Assert.Equal(300.0, Coins);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void FreeChestOpensAndPaysAndAFailedVideoClosesWithoutPayingMore()
        {
            var chest = Show("FreeChest");
            Force(chest, 102);
            Tap("FreeChestOpen");
            Until(() => Buttons().Contains("FreeChestRV"));
            Assert.Equal(50.0, Coins);
            Assert.Contains("OpenIt", chest.GetComponentInChildren<Animator>().triggers);

            // Invoking the completion event with false stands for a video that did not finish, so
            // the module closes without the second payment and coins stay at 50.
            chest.GetComponentInChildren<TalraTia.Tech.Buttons.ButtonRV>().onRewardedVideoCompleted.Invoke(false);
            Until(() => !Wrapper.canvas.activeSelf);
            Assert.Equal(50.0, Coins);
            // The true argument includes inactive children, so the chest's animator is still found
            // once its object has been hidden on close.
            Assert.Contains("Delete", chest.GetComponentInChildren<Animator>(true).triggers);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void WheelSkinIsCollectedWhenClaimed()
        {
            var wheel = Show("WheelOfFortune");
            Force(wheel, 110);
            Tap("WheelOfFortuneSpin");
            Until(() => Buttons().Contains("WheelOfFortuneClaim"));
            // The skin counts as collected as soon as the wheel lands on pack 110, before the
            // claim button is tapped.
            Assert.True(Resources.LoadAll<Skin>("Data").Single(s => s.id == RVScene.SkinId).IsCollected);
            Tap("WheelOfFortuneClaim");
            Until(() => !Wrapper.canvas.activeSelf);
            // The skin slice pays no coins, so the balance stays at zero after the claim.
            Assert.Equal(0.0, Coins);
        }

        [Fact]
        public void ChestRoomSpendsAKeyPerChestRefillsByVideoAndLeavingRaisesTheNextLevel()
        {
            var room = (ChestRoom)Show("ChestRoom");
            var next = MenuTests.Count(assets.Get<AAGameEvent>("onClickedNextLevelButton"));
            // Nine chest buttons, three for each visit of the loop below.
            Assert.Equal(9, Buttons().Count(n => n.StartsWith("Chest")));
            for (int visit = 0; visit < 3; visit++)
            {
                for (int chest = 1; chest <= 3; chest++)
                {
                    double before = Coins;
                    Tap("Chest" + (visit * 3 + chest));
                    // A prize either raises the coins or, for the skin, shows a claim button that
                    // must be tapped before the next chest can be opened.
                    Until(() => Coins > before || Buttons().Contains("ChestRoomClaim"));
                    if (Buttons().Contains("ChestRoomClaim")) Tap("ChestRoomClaim");
                }
                Assert.False(room.keyArea.IsAKeyAvailable());
                // The shop's one chest-room skin, not yet collected, keeps the best prize out of six picks.
                Assert.Equal(visit < 2, room.RewardPicker.ForbidBestPrice);
                // Only the first two visits are refilled by video; the third leaves the room out
                // of keys, and Continue appears instead.
                if (visit < 2)
                {
                    Until(() => Buttons().Contains("ChestRoomRV"));
                    Tap("ChestRoomRV");
                    Until(() => room.keyArea.IsAKeyAvailable());
                }
            }
            Until(() => Buttons().Contains("ChestRoomContinue"));
            // next counts the raises of the next-level event, so it stays at zero until Continue
            // is tapped.
            Assert.Equal(0, next[0]);
            Tap("ChestRoomContinue");
            Assert.Equal(1, next[0]);
            Assert.True(Resources.LoadAll<Skin>("Data").Single(s => s.id == RVScene.SkinId).IsCollected);
            Assert.Equal(1400.0, Coins);
            Assert.Empty(Engine.exceptions);
        }

        // Two packs of weight one each get picked.
        [Fact]
        public void APickerOfTwoUnitWeightsPicksBoth()
        {
            // Best prize 110 and one ordinary candidate 101, each with weight one.
            var data = ScriptableObject.CreateInstance<RewardPickerData>();
            data.bestRewardCandidate = new Candidate(110, 1);
            data.rewardCandidates.Add(new Candidate(101, 1));
            // A fixed seed makes Unity's random sequence, and so the 40 picks, the same on every
            // run.
            UnityEngine.Random.InitState(1);
            Assert.Equal(new[] { 101, 110 }, new RewardPicker(data).Pick(40).Distinct().OrderBy(i => i));
        }

        // A refill shows as many keys as asked, spent icons and new ones alike.
        [Fact]
        public void TheKeyAreaRefillsToTheRequestedKeys()
        {
            var room = (ChestRoom)Show("ChestRoom");
            KeyArea area = null;
            // A bare KeyArea built apart from the room, borrowing the room's key prefab, so
            // SetKeys and UseAKey are checked on their own.
            Engine.Build(() => { area = new GameObject("Keys").AddComponent<KeyArea>(); area.keyPrefab = room.keyArea.keyPrefab; });
            int[] Keys() => area.GetComponentsInChildren<KeyVisual>().Select(k => k.isKeyEnable ? 1 : 0).ToArray();
            area.SetKeys(2);
            area.UseAKey();
            area.UseAKey();
            // Two keys spent, then a refill to three: every icon is enabled, the spent ones
            // included.
            area.SetKeys(3);
            Assert.Equal(new[] { 1, 1, 1 }, Keys());

            area.UseAKey();
            // With three icons already present, refilling to three still gives exactly three, all
            // enabled, and not a fourth.
            area.SetKeys(3);
            Assert.Equal(new[] { 1, 1, 1 }, Keys());
            Assert.Empty(Engine.exceptions);
        }
    }

    public class LevelKeyTests : EngineTest
    {
        /// <summary>
        /// The same fresh prefs file and cleared chest-room events as RVModuleTests.
        /// </summary>
        public LevelKeyTests() => RVModuleTests.Fresh();
        public override void Dispose() { System.IO.File.Delete(BinaryPrefs.FilePath); base.Dispose(); }

        [Fact]
        public void TheRacerTakesTheLevelKeyAndEnoughKeysOpenTheChestRoomAtTheNextLevelButton()
        {
            // The hook runs before the scene loads, so the boot reads two keys already collected;
            // picking up this level's key makes three.
            var gm = RaceTests.Boot(3, out var assets, a => PlayerPrefs.SetInt(ChestRoomKeysManager.TOTAL_COLLECTED_KEY, 2));
            var key = Object.FindObjectOfType<KeyObject3DInGame>();
            // The key object sits inside the player's own level, not the opponent's.
            Assert.Same(gm.level, key.GetComponentInParent<Level>());
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(RaceTests.Curve);
            // Up to 3000 frames for the racer to reach the key after the stroke starts the race.
            Assert.True(Engine.RunUntil(() => ChestRoomKeysManager.Instance.CurrentKeys == 3, 3000));
            Assert.Equal(2, PlayerPrefs.GetInt(ChestRoomKeysManager.LAST_COLLECTED_KEY_LEVEL));
            Assert.True(KeysManager.Instance.HasEnoughKey());
            // The level end's next-level button: enough keys open the chest room instead of the next level.
            Object.FindObjectOfType<UIPanelSuccess>().buttonNextLevel.OnClicked();
            Assert.True(Engine.RunUntil(() => RVWrapper.Instance.canvas.activeSelf, 600));
            Assert.Equal("ChestRoom", RVWrapper.Instance.rvModuleAuthorized.name);
            // Opening the room spends the keys in both managers, leaving each at zero.
            Assert.Equal((0, 0), (ChestRoomKeysManager.Instance.CurrentKeys, KeysManager.Instance.CurrentKeys));
            Assert.Empty(Engine.exceptions);
        }

        // The root chest room spends the same keys: the level end then has none left for its own.
        [Fact]
        public void KeysSpentInTheRootChestRoomAreGoneForTheLevelEnd()
        {
            var gm = RaceTests.Boot(3, out var assets, a => PlayerPrefs.SetInt(ChestRoomKeysManager.TOTAL_COLLECTED_KEY, 2));
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(RaceTests.Curve);
            Assert.True(Engine.RunUntil(() => ChestRoomKeysManager.Instance.CurrentKeys == 3, 3000));
            // Presses the root chest room's two buttons in this order; Single throws unless
            // exactly one button has each name.
            foreach (var name in new[] { "OpenChestRoom", "ChestRoomEntryButton" })
                Object.FindObjectsOfType<Button>().Single(b => b.name == name).Press();
            Assert.Equal(0, KeysManager.Instance.CurrentKeys);
            Object.FindObjectOfType<UIPanelSuccess>().buttonNextLevel.OnClicked();
            Engine.RunSeconds(1);
            // With no keys left, the next-level button does not bring up the RV canvas.
            Assert.False(RVWrapper.Instance.canvas.activeSelf);
            Assert.Empty(Engine.exceptions);
        }
    }
}
