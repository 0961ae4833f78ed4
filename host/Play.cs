// The session the start plays, as a player would: boot, level 1 (no opponent) drawn and won,
// the reward claimed, level 2 against an opponent, a stroke drawn, the race to its end, the next
// level loaded. The host only feeds input (taps, the stroke) and plays the engine's part; every
// decision is the game's. Each step is logged with "[host]".
using System;
using HedgehogTeam.EasyTouch;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TalraTia.Tech.Items;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Play
    {
        /// <summary>
        /// Each log line carries the frame count and the game time to two decimals, so host steps
        /// can be lined up with the game's own messages.
        /// </summary>
        static void Log(string s) => Console.WriteLine($"[host] frame {Time.frameCount}, t={Time.time:0.00} s: {s}");

        internal static void Wait(string what, Func<bool> until, float seconds)
        {
            // Seconds become a count of fixed steps, rounded up. For example, 5 s at a
            // fixedDeltaTime of 0.02 gives 250 steps. When Engine.RunUntil reports false, the
            // TimeoutException names the step, and Run turns it into a false result.
            if (!Engine.RunUntil(until, Mathf.CeilToInt(seconds / Time.fixedDeltaTime)))
                throw new TimeoutException("gave up waiting for " + what);
        }

        /// <summary>Plays the session; returns false when a step did not come.</summary>
        public static bool Run(Assets assets)
        {
            try
            {
                SceneManager.LoadScene(0);
                // Scene 0 only boots the game. The session waits until build index 3 is active
                // before it looks for a level.
                Wait("the main scene", () => SceneManager.GetActiveScene().buildIndex == 3, 10);
                // Two rounds: the first is the level without an opponent, the second the level
                // with one. After the loop, Level waits for the third level.
                for (int round = 0; round < 2; round++)
                {
                    var gm = Level(assets);
                    // The rewarded-video session setup runs once, in the first round only. It gets
                    // the logger and a wrapper around Wait.
                    if (round == 0) RVScene.Session(Log, (what, until, s) => Wait(what, until, s));
                    TapStart(assets, gm);
                    // The draw step is recognised by the start text that Text reads from the
                    // GameManager reaching exactly "DRAW!".
                    Wait("the draw step", () => Text(gm) == "DRAW!", 5);
                    Log("draw step: \"DRAW!\"" + (gm.drawingManager.IsTutoShowing() ? ", the hand shows the stroke" : ""));
                    // Half a second passes before the stroke, so the draw step is showing when the
                    // finger goes down.
                    Engine.RunSeconds(0.5f);
                    Stroke();
                    Wait("the race start", () => gm.raceIsStarted, 5);
                    Log("3-2-1: race started" + (gm.opponent != null ? " against " + gm.opponent.name : ""));
                    Wait("the finishing line", () => gm.player.hasEnteredFinishingLine, 60);
                    // Whether the race was won is read from the player's finishedFirst, only after
                    // the finishing line is entered.
                    bool won = gm.player.finishedFirst;
                    Log((won ? "race won" : "race lost") + $": level now {CurrentLevel.instance.currentLevel}, lose count {assets.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel").value}");
                    if (won)
                    {
                        var reward = UnityEngine.Object.FindObjectOfType<UIPanelSuccess>().uiCollectRewardContainer;
                        // Both the reward container and its claim button must be active in the
                        // hierarchy before the claim is tapped.
                        Wait("the reward", () => reward.gameObject.activeInHierarchy && reward.claimRvBtn.gameObject.activeInHierarchy, 10);
                        // The balance is taken before the claim so the log after the next level
                        // can show the change.
                        double before = CurrencyManager.Instance.MainCurrency.currentAmount;
                        Log($"success panel: {RewardManager.GetCoinsEarned()} coin(s) earned; claim x5 (rewarded video)");
                        reward.OnClickedClaimX5();
                        var rv = TalraTia.Tech.RVModules.RVWrapper.Instance;
                        // && binds before ||, so the wait ends on a loaded next level, or on the
                        // rewarded-video canvas showing the module named "ChestRoom". In that
                        // second case, RVScene.Room plays the room before Next.
                        Wait("the next level", () => Loaded(gm) || rv.canvas.activeSelf && rv.rvModuleAuthorized.name == "ChestRoom", 15);
                        if (!Loaded(gm)) RVScene.Room(Log, Wait);
                        Next(gm, "the next level");
                        Log($"reward claimed: main currency {before} -> {CurrencyManager.Instance.MainCurrency.currentAmount}");
                    }
                    else
                    {
                        // On a loss, the game-over panel's buttonNextLevel is the retry. Next then
                        // waits for a new GameManager or the world map.
                        var over = UnityEngine.Object.FindObjectOfType<UIPanelGameOver>();
                        Wait("the game-over panel", () => over.buttonNextLevel.gameObject.activeInHierarchy, 10);
                        Log("game-over panel: retry");
                        over.buttonNextLevel.OnClicked();
                        Next(gm, "the main scene reloaded");
                    }
                }
                // The level after the two rounds proves the last transition finished. PlayerPrefs
                // are saved so the logged level number is on disk.
                var last = Level(assets);
                PlayerPrefs.Save();
                Log($"level {last.currentLevel} loaded; saved level number {CurrentLevel.instance.currentLevel}");
                return true;
            }
            catch (TimeoutException e)
            {
                // A timeout logs only its message, which names the missing step. Any other
                // exception is logged in full. Both end with false.
                Log(e.Message);
                return false;
            }
            catch (Exception e)
            {
                Log("the session stopped: " + e);
                return false;
            }
        }

        /// <summary>
        /// A level counts as loaded when a non-null GameManager other than the one played is
        /// current, or when scene 4 is active. Because &amp;&amp; binds first, scene 4 alone is
        /// enough.
        /// </summary>
        static bool Loaded(GameManager gm) => GameManager.instance != gm && GameManager.instance != null || SceneManager.GetActiveScene().buildIndex == 4;

        // The next level, through the world map when it is on: its Play button is tapped once it shows.
        static void Next(GameManager gm, string what)
        {
            Wait(what, () => Loaded(gm), 15);
            // Only scene 4 needs a tap, on the button named "WorldMapPlay". Otherwise the new
            // level is already there.
            if (SceneManager.GetActiveScene().buildIndex != 4) return;
            UnityEngine.UI.Button play = null;
            // The lambda keeps the button it found in play, so the tap uses the exact button that
            // satisfied the wait. A button counts only once it is tappable.
            Wait("the world map's Play", () => (play = Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == "WorldMapPlay" && b.tappable)) != null, 5);
            Log("world map: tap Play");
            play.Press();
            // After the world map's Play, the wait is for any GameManager, since the one played is
            // gone with its scene.
            Wait(what, () => GameManager.instance != null, 15);
        }

        /// <summary>
        /// textStart is read by reflection through Assets.Field, since the GameManager's text is
        /// not reached through a public member.
        /// </summary>
        internal static string Text(GameManager gm) => ((TMPro.TMP_Text)Assets.Field(typeof(GameManager), "textStart").GetValue(gm)).text;

        internal static GameManager Level(Assets assets)
        {
            // Both the GameManager and its level must exist. The level's portions are counted
            // next.
            Wait("the main scene", () => GameManager.instance != null && GameManager.instance.level != null, 5);
            var gm = GameManager.instance;
            // The engine is advanced three more times before the portion count and level length
            // are read and logged.
            Engine.Run(3);
            Log($"level {gm.currentLevel} built: {gm.level.getLevelPortionsInScene().Count} portions, {gm.level.LevelLength} long, " +
                (gm.opponent != null ? "an opponent lane" : "no opponent"));
            return gm;
        }

        static void TapStart(Assets assets, GameManager gm)
        {
            UIButtonStart start = null;
            // The start button is searched for on every step until one exists, for up to 10 s.
            Wait("the start button", () => (start = UnityEngine.Object.FindObjectOfType<UIButtonStart>()) != null, 10);
            Log("tap start");
            start.OnClicked();
            Engine.Run(1);
            if (gm.opponent != null) Log("searching for an opponent...");
        }

        // A finger drags across the drawing plane: down, a curve, up.
        internal static void Stroke() =>
            Stroke(new[] { (380f, 900f), (420f, 1000f), (480f, 1080f), (560f, 1120f), (640f, 1100f), (700f, 1020f), (730f, 920f) });

        // Screen points; one point is a tap.
        internal static void Stroke((float x, float y)[] points)
        {
            Touch(0, points[0]);
            // The first point starts the touch. Each later point is a swipe followed by one engine
            // step, so the game sees the stroke move over several frames. A single point gives
            // start then up at the same spot, which is a tap. An empty array throws at points[0].
            for (int i = 1; i < points.Length; i++) { Touch(1, points[i]); Engine.Step(); }
            Touch(2, points[points.Length - 1]);
            Log($"stroke drawn through {points.Length} points");
        }

        static void Touch(int phase, (float x, float y) p)
        {
            // The mouse position is set as well as the EasyTouch gesture, so code reading either
            // sees the same point. Phase 0 is touch start, 1 is swipe, and any other value is
            // touch up.
            Input.mousePosition = new Vector3(p.x, p.y, 0);
            var g = new Gesture { position = new Vector2(p.x, p.y) };
            if (phase == 0) EasyTouch.RaiseTouchStart(g);
            else if (phase == 1) EasyTouch.RaiseSwipe(g);
            else EasyTouch.RaiseTouchUp(g);
        }
    }
}
