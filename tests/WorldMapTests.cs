// The world map between levels and the scene order, the creative test app's level
// switch, the hidden AB-test switch, and the joystick's and swipe control's moves from EasyTouch.
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Host;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.WorldMap;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test boots the game or builds its objects, drives it only through button taps, panel
    /// callbacks and raised EasyTouch gestures, and then checks the scenes loaded, the level
    /// reached or the moves emitted. Most tests end by asserting that the engine recorded no
    /// exceptions.
    /// </summary>
    public class WorldMapTests : EngineTest
    {
        /// <summary>
        /// Puts the world-map option and the player cohort back to their defaults before the base
        /// cleanup, so a test that changed them does not leak into the next one.
        /// </summary>
        public override void Dispose() { WorldMapScene.Option("--world-map", "no"); DalmevanSauce.SetPlayerCohort(""); base.Dispose(); }

        static void Tap(string name)
        {
            // Single throws when no active button, or more than one, has the name, so each tap
            // also checks that exactly one such button is on screen; the half second of engine
            // time afterwards lets what the press starts run before the next step.
            Object.FindObjectsOfType<Button>().Single(b => b.name == name && b.isActiveAndEnabled).Press();
            Engine.RunSeconds(0.5f);
        }

        // A level lost and retried, through the game-over panel; the scenes loaded until a level is back.
        static List<int> EndLevel(GameManager gm)
        {
            var loaded = new List<int>();
            // The listener is added before OnGameOver, so every scene load that the game over and
            // the retry cause is recorded in order.
            SceneManager.sceneLoaded += (s, m) => loaded.Add(s.buildIndex);
            gm.gameHasStarted = true;
            gm.OnGameOver();
            var over = Object.FindObjectOfType<UIPanelGameOver>();
            // RunUntil returns false if the button is still hidden when its limit of 600 runs out,
            // and the assert turns that into a test failure instead of a hang.
            Assert.True(Engine.RunUntil(() => over.buttonNextLevel.gameObject.activeInHierarchy, 600));
            over.buttonNextLevel.OnClicked();
            Assert.True(Engine.RunUntil(() => loaded.Count > 0, 600));
            return loaded;
        }

        /// <summary>
        /// Without the map only the main scene 3 reloads; with it the map scene 4 loads first, and
        /// after Play the scenes 2 and 3 follow.
        /// </summary>
        [Theory]
        [InlineData("no", new[] { 3 })]
        [InlineData("yes", new[] { 4, 2, 3 })]
        public void ALevelEndReloadsTheMainSceneOrGoesThroughTheWorldMapAndTheInitScene(string worldMap, int[] scenes)
        {
            WorldMapScene.Option("--world-map", worldMap);
            var gm = RaceTests.Boot(2, out var assets);
            // The command-line option must reach the game through the useWorldMap asset, which the
            // test reads back after boot.
            Assert.Equal(worldMap == "yes", assets.Get<GlobalBool>("useWorldMap").value);
            var loaded = EndLevel(gm);
            if (worldMap == "yes")
            {
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<WorldLevelManager>()?.currentTheme != null, 60));
                Tap("WorldMapPlay");
            }
            // The wait needs a new GameManager instance with a level built, because the one from
            // boot is still referenced by gm until the reload replaces it.
            Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance != gm && GameManager.instance.level != null, 600));
            Assert.Equal(scenes, loaded);
            // Losing and retrying keeps the player on the booted level 2.
            Assert.Equal(2, GameManager.instance.currentLevel);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheMapShowsTheLevelAmongItsThemesLevels()
        {
            WorldMapScene.Option("--world-map", "yes");
            // Level 6 is lost, so the map opens on the theme that holds it: Theme 2, with the
            // levels 5 to 8.
            EndLevel(RaceTests.Boot(6, out _));
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<WorldLevelManager>()?.currentTheme != null, 60));
            Engine.Run(2);
            var theme = Object.FindObjectOfType<WorldLevelManager>().currentTheme;
            Assert.Equal("Theme 2(Clone)", theme.name);
            Assert.Equal(new[] { "5", "6", "7", "8" }, theme.levels.Select(l => l.textLevel.text));
            // Passing true to GetComponentInChildren also finds inactive particle systems, so all
            // four are compared, and only the current level's effect is on.
            Assert.Equal(new[] { false, true, false, false }, theme.levels.Select(l => l.GetComponentInChildren<ParticleSystem>(true).gameObject.activeSelf));
            Assert.Equal(new[] { "completed", "current", "locked", "locked" }, theme.levels.Select(l => l.cylinderRenderer.sharedMaterial.name));
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);   // the preloaded scene 2 waits for Play
        }

        [Fact]
        public void TheTestAppSetsTheLevelAndTheMainSceneReloadsAtIt()
        {
            var gm = RaceTests.Boot(1, out var assets);
            // The first level number past the list's end (one level in five is a bonus level) that is no bonus level.
            var list = assets.Get<LevelManager>("LevelManager").dicLevels["LEVEL MANAGER v1"].levels;
            int target = 1;
            while (target - target / LevelObjects.BonusFrequency <= list.Count || target % LevelObjects.BonusFrequency == 0) target++;
            int past = target - 1;
            Tap("TestAppButton");
            // From level 1, past taps on Next reach the target, for example 12 taps for 13; the
            // Prev and Next taps after the loop check that stepping back and forth returns to the
            // same level.
            for (int i = 0; i < past; i++) Tap("TestAppNextLevel");
            Tap("TestAppPrevLevel");
            Tap("TestAppNextLevel");
            Tap("TestAppApplyLevel");
            Assert.Equal(target, CurrentLevel.instance.currentLevel);
            var over = Object.FindObjectOfType<UIPanelGameOver>();
            Assert.True(Engine.RunUntil(() => over.buttonNextLevel.gameObject.activeInHierarchy, 600));
            over.buttonNextLevel.OnClicked();
            Assert.True(Engine.RunUntil(() => GameManager.instance != gm && GameManager.instance?.level != null, 600));
            // Past the list's end the list starts again (no restart level set).
            Assert.Equal(target, GameManager.instance.currentLevel);
            // The index removes the bonus levels and wraps around the list; in the example above
            // it is (13 − 2 − 1) % 10 = 0, the first listed level.
            Assert.Equal(list[(target - target / LevelObjects.BonusFrequency - 1) % list.Count].name + "(Clone)", GameManager.instance.level.name);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ElevenTapsShowTheCohortSwitchAndTheNextTapReloadsWithTheForcedCohort()
        {
            var gm = RaceTests.Boot(1, out var assets);
            var validate = Object.FindObjectOfType<ButtonValidateABTest>(true);
            // Ten taps must leave the validate button hidden, and the eleventh shows it, so the
            // count is checked on both sides.
            for (int i = 0; i < 10; i++) Tap("ABTestButton");
            Assert.False(validate.gameObject.activeSelf);
            Tap("ABTestButton");
            Assert.True(validate.gameObject.activeSelf);
            Engine.RunSeconds(1f);
            Tap("ABTestValidate");
            Tap("ABTestValidate");
            Tap("ABTestValidate");
            Tap("ABTestValidate");   // three running tests: the fourth tap comes back to the first
            Assert.Equal("_ABT_130_FOV_BIGGER", SOSingleton<AAABTests>.instance.GetCohort());
            var loaded = new List<int>();
            // Listening starts only now, so the list holds just the loads caused by the reloading
            // tap that follows.
            SceneManager.sceneLoaded += (s, m) => loaded.Add(s.buildIndex);
            Tap("ABTestButton");
            Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance != gm, 600));
            Assert.Equal(new[] { 1, 2, 3 }, loaded);
            Assert.Equal("_ABT_130_FOV_BIGGER", assets.Get<GlobalString>("COHORT").value);
            Assert.StartsWith("ABTEST HANDLER", ABTestHandler.instance.name);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void JoystickAndSwipeControlTurnGesturesIntoMoves()
        {
            // Tagging the camera MainCamera makes it the one Unity returns as Camera.main.
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            var go = new GameObject("Joystick", typeof(RectTransform));
            // The object stays inactive while the joystick's references are wired, because Unity
            // calls Awake and OnEnable on added components only once the object is activated.
            go.SetActive(false);
            var joystick = go.AddComponent<AAJoystickInterface>();
            var settings = ScriptableObject.CreateInstance<AAJoystickSettings>();
            joystick.rectTransform = (RectTransform)go.transform;
            joystick.thumbTransform = (RectTransform)new GameObject("Thumb", typeof(RectTransform)).transform;
            joystick.canvasGroup = go.AddComponent<CanvasGroup>();
            joystick.canvasScaler = go.AddComponent<CanvasScaler>();
            joystick.canvasScaler.referenceResolution = new Vector2(1080, 1920);
            joystick.Set("settings", settings).Set("thumbRect", joystick.thumbTransform);
            go.SetActive(true);
            // One engine step lets the newly active components start before any listener is added
            // or gesture is raised.
            Engine.Run(1);
            var moves = new List<Vector2>();
            int starts = 0, ends = 0;
            joystick.onMoveStart.AddListener(() => starts++);
            joystick.onMove.AddListener(moves.Add);
            joystick.onMoveEnd.AddListener(() => ends++);
            joystick.EnableJoystick(true);

            EasyTouch.RaiseTouchStart(new Gesture { position = new Vector2(500, 500) });
            // A 40-pixel move to the left stays within the drag radius and gives an x between −1
            // and −0.5 with no vertical part.
            EasyTouch.RaiseSwipe(new Gesture { position = new Vector2(460, 500) });   // inside the joystick: part speed, to the left
            EasyTouch.RaiseSwipe(new Gesture { position = new Vector2(500, 800) });   // past the drag radius: full speed up, the centre follows
            Assert.Equal(1, starts);
            Assert.True(moves[0].x < -0.5f && moves[0].x > -1f && moves[0].y == 0f);
            Assert.True(moves[1].y > 0.9f && Mathf.Abs(moves[1].x) < 0.5f);
            // After the swipe past the radius the joystick's rect no longer sits at the
            // touch-start point, which shows that the centre followed the finger.
            Assert.NotEqual(new Vector3(500, 500, 0), joystick.rectTransform.position);
            EasyTouch.RaiseTouchUp(new Gesture());
            Assert.Equal(1, ends);
            // On touch up, onMoveEnd fires once and the joystick's canvas group fades to zero
            // alpha.
            Assert.Equal(0f, joystick.canvasGroup.alpha);

            settings.joystickMode = JOYSTICK_MODE.SWIPE;   // the speed follows the finger's move, capped
            EasyTouch.RaiseTouchStart(new Gesture { position = new Vector2(500, 500) });
            EasyTouch.RaiseSwipe(new Gesture { position = new Vector2(500, 5000) });
            // The 4500-pixel move is far above the cap, so the move's magnitude equals
            // swipeMaxSpeed to three decimals.
            Assert.Equal(settings.swipeMaxSpeed, moves[2].magnitude, 3);
            joystick.EnableJoystick(false);
            EasyTouch.RaiseSwipe(new Gesture { position = new Vector2(500, 600) });
            // With the joystick disabled the swipe adds no move, so the count stays at the three
            // moves emitted before.
            Assert.Equal(3, moves.Count);

            var swipe = new GameObject("Swipe").AddComponent<SwipeControlSystem>();
            var swiped = new List<Vector2>();
            swipe.onMove.AddListener(swiped.Add);
            Engine.Run(1);
            EasyTouch.RaiseSwipe(new Gesture { deltaPosition = new Vector2(10, 0) });   // before the start: nothing
            swipe.OnGameHasStarted(true);
            EasyTouch.RaiseSwipe(new Gesture { deltaPosition = new Vector2(10, 0) });
            // The swipe raised before OnGameHasStarted(true) produced nothing, so exactly one
            // move, pointing right, is recorded.
            Assert.Single(swiped);
            Assert.True(swiped[0].x > 0 && swiped[0].y == 0);
            // EasyTouch is reset so the gestures raised here cannot reach later tests.
            EasyTouch.Clear();
            Assert.Empty(Engine.exceptions);
        }
    }
}
