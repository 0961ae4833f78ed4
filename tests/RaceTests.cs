// A level from start to finish in the host's main scene (build index 3): the lanes,
// the start to race sequence, the finishing line, checkpoints and respawn, the opponent's
// legs and speed, the reload with the stored level.
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Host;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Boots the host's boot chain into the main scene at a chosen level and drives it through
    /// events, simulated touches and trigger messages sent straight to finishing lines and
    /// checkpoints.
    /// </summary>
    public class RaceTests : EngineTest
    {
        /// <summary>
        /// Filled by Main through Boot, then used by Start and by tests that look up events and
        /// globals.
        /// </summary>
        Assets assets;

        /// <summary>
        /// Stores the registered assets in the field so later steps of the same test can reach
        /// them.
        /// </summary>
        GameManager Main(int level, System.Action<Assets> before = null) => Boot(level, out assets, before);

        // Boots from a fresh engine; the game's boot chain reaches the main scene at that level.
        internal static GameManager Boot(int level, out Assets assets, System.Action<Assets> before = null)
        {
            Fresh();
            assets = Scenes.Register();
            // Sets the level on the CurrentLevel asset registered under the empty name, before any
            // scene loads.
            assets.Get<CurrentLevel>("").currentLevel = level;
            // The hook runs after the assets exist but before scene 0 loads, so changes to level
            // lists, globals or prefs are what the game sees at boot.
            before?.Invoke(assets);
            SceneManager.LoadScene(0);
            // Waits up to 60 frames for the game manager and its level, then three frames more so
            // the scene can settle.
            Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.level != null, 60));
            Engine.Run(3);
            return GameManager.instance;
        }

        // A fresh engine and the game's static state as a new process has it.
        internal static void Fresh()
        {
            // Each singleton is nulled so that the wait in Boot only passes once the new scene has
            // created its own instances; a GameManager left from an earlier boot would satisfy it
            // at once.
            Engine.Reset();
            ABTestHandler.isInit = false;
            ABTestHandler.instance = null;
            GameManager.instance = null;
            AAPoolManager.instance = null;
            RewardManager.instance = null;
            QuadaNo.instance = null;
        }

        void Start(GameManager gm) => DrawStep(gm, assets);

        internal static void DrawStep(GameManager gm, Assets assets)
        {
            // Raising the start event stands for a tap on start; the wait ends when the start text
            // reads "DRAW!", at most 300 frames later.
            assets.Get<AAGameEvent>("onClickedStartButton").Raise();
            Assert.True(Engine.RunUntil(() => Text(gm) == "DRAW!", 300));
            Engine.RunSeconds(0.5f);
        }

        /// <summary>
        /// A touch start at the first point, a swipe plus one engine step for each further point,
        /// then a touch up at the last point; an empty array throws at points[0].
        /// </summary>
        internal static void Stroke(params (float x, float y)[] points)
        {
            void Touch(int phase, (float x, float y) p)
            {
                // Sets both the mouse position and the gesture, so code that reads either one sees
                // the same point.
                Input.mousePosition = new Vector3(p.x, p.y, 0);
                var g = new Gesture { position = new Vector2(p.x, p.y) };
                if (phase == 0) EasyTouch.RaiseTouchStart(g); else if (phase == 1) EasyTouch.RaiseSwipe(g); else EasyTouch.RaiseTouchUp(g);
            }
            Touch(0, points[0]);
            foreach (var p in points.Skip(1)) { Touch(1, p); Engine.Step(); }
            Touch(2, points.Last());
        }

        /// <summary>
        /// Four screen points forming an arch, rising from 900 to 1100 in y and falling back to
        /// 920.
        /// </summary>
        internal static readonly (float, float)[] Curve = { (380, 900), (480, 1080), (640, 1100), (730, 920) };

        /// <summary>
        /// Reads the game manager's private start text through Get.
        /// </summary>
        static string Text(GameManager gm) => ((TMP_Text)gm.Get("textStart")).text;

        [Fact]
        public void TheFirstLevelHasOnlyThePlayersLaneAndLaterLevelsAddTheOpponentsBesideIt()
        {
            var gm = Main(1);
            Assert.Null(gm.opponent);
            Assert.Single(Object.FindObjectsOfType<Level>());
            Assert.Same(gm.level, gm.player.GetComponentInParent<Level>());
            // Level 1 is built from three portions, 60 units long to two decimals.
            Assert.Equal(3, gm.level.getLevelPortionsInScene().Count);
            Assert.Equal(60f, gm.level.LevelLength, 2);
            Assert.Empty(Engine.exceptions);

            gm = Main(2);
            Assert.NotNull(gm.opponent);
            Assert.Same(gm.opponentLevel, gm.opponent.GetComponentInParent<Level>());
            // The opponent's lane is placed 12 units along z from the player's.
            Assert.Equal(new Vector3(0, 0, 12), gm.opponentLevel.transform.position - gm.level.transform.position);
            // The opponent stays inactive until a race is started.
            Assert.False(gm.opponent.gameObject.activeSelf);
            Assert.True(gm.level.finishingLine != null && gm.opponentLevel.finishingLine != null);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ABonusLevelHasNoOpponent()
        {
            var gm = Main(2, a =>
            {
                // Clones the first level of that list, marks the copy as a bonus and adds it with
                // a bonus frequency of 2; the test expects booting at level 2 to pick it.
                var list = a.Get<LevelManager>("LevelManager").dicLevels["LEVEL MANAGER v1"];
                var bonus = Engine.Asset(() => Object.Instantiate(list.levels[0]));
                bonus.isBonusLevel = true;
                list.levelBonus.Add(bonus);
                a.Get<GlobalInt>("levelBonusFrequency").value = 2;
            });
            Assert.True((bool)gm.Get("isBonusLevel"));
            Assert.Null(gm.opponent);
            Assert.Single(Object.FindObjectsOfType<Level>());
        }

        [Fact]
        public void StartSearchesAnOpponentThenTheFirstStrokeCountsDownToTheRaceForBoth()
        {
            var gm = Main(2);
            UIButtonStart start = null;
            // Up to 600 frames for the start button to appear, since the UI comes up after the
            // level.
            Assert.True(Engine.RunUntil(() => (start = Object.FindObjectOfType<UIButtonStart>()) != null, 600));
            start.OnClicked();
            Engine.Run(2);
            Assert.True(gm.gameHasStarted);
            Assert.Equal("Searching for an opponent", Text(gm));
            // While the search text shows, the drawing tutorial is still hidden; it appears once
            // the opponent is active.
            Assert.False(gm.drawingManager.IsTutoShowing());
            Assert.True(Engine.RunUntil(() => gm.drawingManager.IsTutoShowing(), 300));
            Assert.True(gm.opponent.gameObject.activeSelf);
            Assert.Equal("DRAW!", Text(gm));
            Engine.RunSeconds(0.5f);

            var seen = new List<string>();
            Stroke(Curve);
            Assert.NotNull(gm.player.GetComponentInChildren<Arm>());
            Assert.False(gm.raceIsStarted);
            Assert.True(Engine.RunUntil(() => { if (!seen.Contains(Text(gm))) seen.Add(Text(gm)); return gm.raceIsStarted; }, 600));
            // Only texts up to six characters long, other than "DRAW!", are kept, which drops the
            // search message and leaves the countdown in the order it was seen.
            Assert.Equal(new[] { "3", "2", "1", "START!" }, seen.Where(s => s.Length <= 6 && s != "DRAW!"));
            Assert.True(gm.player.raceIsStarted && gm.opponent.raceIsStarted);
            Assert.False(gm.player.GetComponent<Rigidbody>().isKinematic);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ThePlayerFirstOverTheLineWinsAndSavesTheNextLevel()
        {
            var gm = Main(1);
            var ends = new List<(int, bool, int)>();
            // A spy object records every raise of the level-completed event as (level, success,
            // third value).
            Engine.Build(() => MainScene.On(new GameObject("spy"), assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), (l, s, c) => ends.Add((l, s, c))));
            Start(gm);
            Stroke(Curve);
            Engine.RunSeconds(2.5f);
            // The trigger message is sent straight to the finishing line with the player's
            // collider, so no real collision is needed.
            Engine.SendMessage(gm.level.finishingLine.gameObject, "OnTriggerEnter", gm.player.GetComponentInChildren<Collider>());
            Assert.Equal(new[] { (1, true, 0) }, ends);
            Assert.True(gm.player.finishedFirst);
            Assert.Equal(2, CurrentLevel.instance.currentLevel);
            // After the win the per-level lose count reads -1.
            Assert.Equal(-1, assets.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel").value);
            Assert.False(gm.gameHasStarted);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheOpponentFirstThenThePlayerIsAGameOverAndTheLevelStays()
        {
            var gm = Main(2);
            var ends = new List<(int, bool, int)>();
            Engine.Build(() => MainScene.On(new GameObject("spy"), assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), (l, s, c) => ends.Add((l, s, c))));
            Start(gm);
            Stroke(Curve);
            Engine.RunSeconds(2.5f);
            // The opponent crossing first raises no level end; only the player's own crossing ends
            // the level.
            Engine.SendMessage(gm.opponentLevel.finishingLine.gameObject, "OnTriggerEnter", gm.opponent.GetComponentInChildren<Collider>());
            Assert.Empty(ends);
            Assert.True(gm.opponent.finishedFirst);
            Engine.SendMessage(gm.level.finishingLine.gameObject, "OnTriggerEnter", gm.player.GetComponentInChildren<Collider>());
            // The loss is reported for level 2 with success false, the level stays at 2 and the
            // lose count goes up to 1.
            Assert.Equal(new[] { (2, false, 0) }, ends);
            Assert.False(gm.player.finishedFirst);
            Assert.Equal(2, CurrentLevel.instance.currentLevel);
            Assert.Equal(1, assets.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel").value);
            Assert.True(assets.Get<GlobalBool>("lastGameLose").value);
            // The line counts once per racer.
            Engine.SendMessage(gm.level.finishingLine.gameObject, "OnTriggerEnter", gm.player.GetComponentInChildren<Collider>());
            Assert.Single(ends);
        }

        [Fact]
        public void FallingOutOfTheLevelRespawnsAtTheLastCheckpoint()
        {
            var gm = Main(1);
            Start(gm);
            Stroke(Curve);
            Assert.True(Engine.RunUntil(() => gm.raceIsStarted, 600));
            // Before any checkpoint is reached, the stored checkpoint is the level's start
            // position.
            var start = assets.Get<GlobalVector3>("lastCheckPoint").value;
            Assert.Equal(gm.level.GetPositionAtStart(), start);

            var checkPoint = gm.level.GetComponentsInChildren<CheckPoint>().Single();
            Engine.SendMessage(checkPoint.gameObject, "OnTriggerEnter", gm.player.GetComponentInChildren<Collider>());
            Assert.True(checkPoint.flag.gameObject.activeSelf);
            Vector3 saved = assets.Get<GlobalVector3>("lastCheckPoint").value;
            Assert.Equal(checkPoint.transform.position.x, saved.x, 3);
            // The stored respawn point has the checkpoint's x but lies above it in y.
            Assert.True(saved.y > checkPoint.transform.position.y);

            var body = gm.player.gameObject.transform;
            // Moving the body 5 units below the level's game-over height triggers the respawn,
            // checked within 20 frames by the body turning kinematic.
            body.position = new Vector3(30, gm.level.gameOverPositionY - 5, 0);
            Assert.True(Engine.RunUntil(() => gm.player.GetComponent<Rigidbody>().isKinematic, 20));
            Assert.Equal(saved.x, body.position.x, 3);
            // The respawn also removes the player's drawn legs.
            Assert.Null(gm.player.GetComponentInChildren<Arm>());
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheOpponentDrawsAShapeForItsPortionAndSlowsAfterLosses()
        {
            var gm = Main(2, a =>
            {
                // Two stored losses before boot set the opponent's speed factor.
                a.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel").value = 2;
                // Reads the private static opponentPrefab of Host.MainScene by reflection and
                // changes the first portion feature of its second shape; the test then expects the
                // first shape's spline on the opponent.
                var shapes = ((GameObject)a.GetType().Assembly.GetType("Host.MainScene")
                    .GetField("opponentPrefab", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null))
                    .GetComponent<Opponent>().armShapesPrefabs;
                shapes[1].portionFeatures[0].value = "MUR";
            });
            var shapes = gm.opponent.armShapesPrefabs;
            // No easing: the motor speed reaches its target within the frame.
            gm.opponent.speedGoBackToNormal = 0.001f;
            assets.Get<GlobalFloat>("armLerpRotation").value = 0.001f;
            Start(gm);
            Stroke(Curve);
            Assert.True(Engine.RunUntil(() => gm.raceIsStarted && gm.opponent.GetComponentInChildren<Arm>() != null, 600));
            // Five more frames after the arm appears, so the motor has its target before it is
            // read.
            Engine.Run(5);
            var arm = gm.opponent.GetComponentInChildren<Arm>();
            var legs = arm.rightArmParent.GetComponentInChildren<Spline>();
            Assert.Equal(shapes[0].spline.nodes.Select(n => n.Position), legs.nodes.Select(n => n.Position));
            // The fastest leg speed times the lose list's value at two losses.
            Assert.Equal(400f * 0.8f, arm.hingeJoint.motor.targetVelocity, 1);
        }

        [Fact]
        public void WhileThePlayerWaitsToDrawTheOpponentKeepsChangingItsLegs()
        {
            var gm = Main(2);
            Start(gm);
            // Its shapes come out of a shuffled bag: no legs last more than two draws (at most 1.25 s apart).
            Arm legs = null;
            int kept = 0, longest = 0;
            for (int i = 0; i < 900; i++, Engine.Step())
            {
                var arm = gm.opponent.GetComponentInChildren<Arm>();
                // kept counts frames in a row with the same Arm instance; longest keeps the
                // largest run seen.
                if (arm != legs) { legs = arm; kept = 0; } else longest = Mathf.Max(longest, ++kept);
            }
            Assert.False(gm.raceIsStarted);
            // Without a stroke the race never starts; a run of more than 160 frames with the same
            // legs would fail.
            Assert.InRange(longest, 1, 160);
        }

        [Fact]
        public void NextLevelReloadsTheMainSceneWithTheStoredLevel()
        {
            var gm = Main(1);
            Start(gm);
            Stroke(Curve);
            Engine.RunSeconds(2.5f);
            Engine.SendMessage(gm.level.finishingLine.gameObject, "OnTriggerEnter", gm.player.GetComponentInChildren<Collider>());
            assets.Get<AAGameEvent>("onClickedNextLevelButton").Raise();
            // The new scene has its own game manager, so the wait requires an instance other than
            // gm, with its level built, within 120 frames.
            Assert.True(Engine.RunUntil(() => GameManager.instance != gm && GameManager.instance != null && GameManager.instance.level != null, 120));
            Assert.Equal(2, GameManager.instance.currentLevel);
            Assert.NotNull(GameManager.instance.opponent);
            // The reached level is stored under this PlayerPrefs key as 2.
            Assert.Equal(2, PlayerPrefs.GetInt("GlobalPlayerPrefsInt_m_currentLevel"));
            Assert.Empty(Engine.exceptions);
        }
    }
}
