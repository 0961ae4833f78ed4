// The level objects from level 3 on, met in a race through the host's main scene and
// its race (the engine's part): booster, spike, collapsing ground, coin button, slow-motion sign,
// the new-item panel, the finales, and the race a poor stroke loses.
using System.Collections.Generic;
using System.Linq;
using Host;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Level-object tests. Each one boots a level from the host game, draws a stroke and runs the
    /// race until a given prop reacts. Engine.exceptions must stay empty throughout.
    /// </summary>
    public class LevelObjectsTests : EngineTest
    {
        /// <summary>
        /// Set by the out parameter of RaceTests.Boot in every test. The callbacks and the spy look
        /// up shared assets through it.
        /// </summary>
        Assets assets;

        // The drawing of the last level listens to EasyTouch's static events: let it go.
        public override void Dispose() { HedgehogTeam.EasyTouch.EasyTouch.Clear(); base.Dispose(); }

        // A short flat stroke: legs too short to climb or to clear a spike.
        internal static readonly (float, float)[] Poor = { (520, 1000), (560, 1002), (600, 1000) };

        /// <summary>
        /// Boots the level, passes the draw step and draws the stroke, then fails the test if the
        /// race has not started within 600. The optional callback receives the assets before the
        /// level is built.
        /// </summary>
        GameManager Race(int level, (float, float)[] stroke, System.Action<Assets> before = null)
        {
            var gm = RaceTests.Boot(level, out assets, before);
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(stroke);
            Assert.True(Engine.RunUntil(() => gm.raceIsStarted, 600));
            return gm;
        }

        /// <summary>
        /// Single throws unless the level holds exactly one such component. Inactive children count
        /// as well, so a hidden duplicate would fail the test.
        /// </summary>
        static T One<T>(GameManager gm) where T : Component => gm.level.GetComponentsInChildren<T>(true).Single();

        [Fact]
        public void TheBoosterMakesTheRacersSpeedJump()
        {
            var gm = Race(6, RaceTests.Curve);
            var booster = One<BoosterScript>(gm);
            var xs = new List<float>();
            // Records the racer's x on every check until the booster deactivates itself. That
            // deactivation marks the moment of the boost.
            Assert.True(Engine.RunUntil(() => { xs.Add(gm.player.transform.position.x); return !booster.gameObject.activeSelf; }, 3000));
            // The distance covered over the last 20 samples before the boost. This needs at least
            // 21 samples, so the booster must not fire on the very first checks.
            float before = xs[xs.Count - 1] - xs[xs.Count - 21];
            float x = gm.player.transform.position.x;
            Engine.Run(20);
            // After the boost, Run(20) must cover more than 1.3 times that distance. For example,
            // if 4 units were covered before, more than 5.2 are needed now.
            Assert.True(gm.player.transform.position.x - x > 1.3f * before, $"{before} then {gm.player.transform.position.x - x}");
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ASpikeKillsALowRacerWhoComesBackAtTheLastCheckpoint()
        {
            // The poor stroke keeps the racer low, so it reaches the spike instead of stepping
            // over it.
            var gm = Race(6, Poor);
            var spike = One<SpikeScript>(gm);
            var checkPoint = spike.GetComponentInParent<LevelPortion>().checkPoint;
            Assert.True(Engine.RunUntil(() => gm.player.transform.position.x > checkPoint.transform.position.x, 6000));
            // Losing the Arm child is the sign of the death. The racer is then expected back at
            // the checkpoint, kinematic, within two decimals of its x.
            Assert.True(Engine.RunUntil(() => gm.player.GetComponentInChildren<Arm>() == null, 3000));
            Assert.Equal(checkPoint.transform.position.x, gm.player.transform.position.x, 2);
            Assert.True(gm.player.GetComponent<Rigidbody>().isKinematic);
            float above = gm.player.transform.position.y;
            // Longer legs: it falls to the ground and steps over the spike.
            RaceTests.Stroke(RaceTests.Curve);
            Assert.True(Engine.RunUntil(() => gm.player.transform.position.x > spike.transform.position.x + 2, 1200));
            // The new stroke lets the racer fall from the checkpoint height, more than 3 units
            // down, before it passes 2 units beyond the spike.
            Assert.True(gm.player.transform.position.y < above - 3f);
            Assert.NotNull(gm.player.GetComponentInChildren<Arm>());
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheCollapsingGroundFallsUnderTheRacerAndComesBack()
        {
            var gm = Race(3, RaceTests.Curve);
            var ground = One<GroundCollapse>(gm);
            Vector3 at = ground.transform.position;
            // The ground turning non-kinematic marks the collapse. Thirty runs later it must have
            // dropped by more than a unit.
            Assert.True(Engine.RunUntil(() => !ground.rigidBody.isKinematic, 3000));
            Engine.Run(30);
            Assert.True(ground.transform.position.y < at.y - 1f);
            Assert.True(Engine.RunUntil(() => ground.rigidBody.isKinematic, 600));
            // When it comes back, the ground is kinematic again, regains unit scale and ends at
            // exactly its first position.
            Assert.True(Engine.RunUntil(() => ground.transform.localScale == Vector3.one, 120));
            Assert.Equal(at, ground.transform.position);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheCoinButtonPushedByThePlayerGivesACoin()
        {
            var gm = Race(3, RaceTests.Curve);
            var button = One<CoinButtonScript>(gm);
            float y = button.transform.position.y;
            int coins = RewardManager.instance.coinsEarned;
            Assert.True(Engine.RunUntil(() => gm.player.transform.position.x > button.transform.position.x, 3000));
            Engine.Run(40);
            Assert.Equal(coins + 1, RewardManager.instance.coinsEarned);
            // The pushed button sinks by exactly one unit, to three decimals, and the coin count
            // rises by exactly one.
            Assert.Equal(y - 1f, button.transform.position.y, 3);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheSlowMotionSignHalvesTimeUntilTheNextStrokeEnds()
        {
            var gm = Race(7, RaceTests.Curve);
            var sign = One<PanneauInGame>(gm);
            // A disabled collider shows that the racer has gone through the sign.
            Assert.True(Engine.RunUntil(() => !sign.collider.enabled, 3000));
            Assert.Equal(0.5f, Time.timeScale);
            Engine.Run(30);
            Assert.Equal(0.5f, Time.timeScale);
            // The time scale is checked right after the stroke, with no run in between. The end of
            // the stroke must restore it at once, and the sign must be disabled so it cannot slow
            // time again.
            RaceTests.Stroke(RaceTests.Curve);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(sign.enabled);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ATreadmillLaidFromAStartPartToAnEndPartBuildsItsParts()
        {
            // The level's treadmill set to lay a start part, then end parts, as its Start builds it.
            RaceTests.Boot(4, out assets, a =>
            {
                // This callback edits the level asset before the scene builds it. It takes Level 4
                // of the list and the only portion carrying a Treadmill.
                var level = a.Get<LevelManager>("LevelManager").dicLevels["LEVEL MANAGER v1"].levels.OfType<Level>().Single(l => l.name == "Level 4");
                var t = level.getLevelPortionsList().Select(p => p.GetComponentInChildren<Treadmill>(true)).Single(x => x != null);
                t.prefabMode = PREFAB_MODE.STARTEND;
                // Duplicates the first mesh prefab, so that the start and end mode has at least
                // two entries to lay.
                t.meshPrefab.Add(t.meshPrefab[0]);
            });
            Assert.Equal(PREFAB_MODE.STARTEND, One<Treadmill>(GameManager.instance).prefabMode);
            Assert.NotEmpty(Object.FindObjectsOfType<TreadmillPart>());
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ANewItemTypeShowsItsPanelOnceAndNeverAgain()
        {
            // The panel keeps its state through the engine between the three loads below. That
            // shared state is what makes "never again" something the test can check.
            RaceTests.Boot(3, out assets);
            var panel = Object.FindObjectOfType<PanelNewItemUnlocked>();
            var container = (GameObject)panel.Get("containerGO");
            var text = (UnityEngine.UI.Text)panel.Get("text");
            var seen = new List<string>();
            for (int load = 0; load < 3; load++)
            {
                if (load > 0)
                {
                    var gm = GameManager.instance;
                    // On the second and third pass, scene 3 is reloaded, and the test waits for a
                    // new GameManager that has built its level.
                    SceneManager.LoadScene(3);
                    Assert.True(Engine.RunUntil(() => GameManager.instance != gm && GameManager.instance.level != null, 300));
                    Engine.Run(3);
                }
                if (container.activeSelf) seen.Add(text.text);
                // The close button is pressed on every pass, whether or not the panel showed. The
                // container must be hidden afterwards in either case.
                container.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == "NewItemClose").Press();
                Assert.False(container.activeSelf);
            }
            // Three loads produce only two texts. Each new item type is shown on one load only,
            // ground collapse first and coin button second.
            Assert.Equal(new[] { "GROUND COLLAPSE UNLOCKED!", "COIN BUTTON UNLOCKED!" }, seen);
            Assert.Empty(Engine.exceptions);
        }

        [Theory]
        [InlineData("_ABT_120_ENDGAME_CHEST")]
        [InlineData("_ABT_120_ENDGAME_JUMP")]
        [InlineData("_ABT_120_ENDGAME_PODIUM")]
        public void EachFinalePlaysAfterTheLineAndRaisesTheWin(string flag)
        {
            // The bonus level (no opponent): the player is first over the line.
            var gm = Race(5, RaceTests.Curve, a => a.Get<GlobalBool>(flag).value = true);
            int wins = 0;
            // The spy counts onWinAnimationDone raises from the moment before the racer reaches
            // the line.
            Engine.Build(() => MainScene.On(new GameObject("spy"), assets.Get<AAGameEvent>("onWinAnimationDone"), () => wins++));
            Assert.True(Engine.RunUntil(() => gm.player.hasEnteredFinishingLine, 3000));
            Assert.True(gm.player.finishedFirst);
            // Crossing the line first does not raise the win by itself. The win must wait for the
            // finale to finish.
            Assert.Equal(0, wins);
            int coins = RewardManager.instance.coinsEarned;
            Assert.True(Engine.RunUntil(() => wins > 0, 900));
            // The ski-jump's landing block adds its coins.
            Assert.Equal(flag.EndsWith("JUMP"), RewardManager.instance.coinsEarned > coins);
            Assert.Empty(Engine.exceptions);
        }
    }
}
