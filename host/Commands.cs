// Typed commands (--commands FILE, or - for standard input): the start boots as the session does,
// up to the main scene's home screen, then reads one command a line, echoes it and says what
// happened. The host only plays the user's part (taps, strokes, waiting) and the engine's; the game
// decides the rest. An unknown command or name prints one error line and the host goes on.
//   buttons            the active, interactable buttons (object name, in its parent)
//   tap NAME           a finger's tap on that button (waiting up to 10 s for it to show)
//   draw [X,Y ...]     the session's stroke, or one through those points of the drawing area (0..1)
//   race               the engine's part until the level ends: won or lost
//   wait SECONDS       runs the frame loop
//   state              scene, level, main currency, keys, worn skin, the panels shown
//   quit               stops (as the end of input does)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Commands
    {
        static void Say(string s) => Console.WriteLine("[host] " + s);

        public static bool Run(Assets assets, TextReader input)
        {
            try
            {
                SceneManager.LoadScene(0);
                Play.Wait("the main scene", () => SceneManager.GetActiveScene().buildIndex == 3, 10);
                Play.Level(assets);
                Play.Wait("the home screen", () => Active().Any(b => b.GetComponent<UIButtonStart>()), 10);
            }
            catch (TimeoutException e)
            {
                Say(e.Message);
                return false;
            }
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                Say("> " + line.Trim());
                if (words[0] == "quit") break;
                try { Do(assets, words); }
                catch (TimeoutException e) { Say(e.Message); }
                catch (FormatException) { Say("error: bad number in: " + line.Trim()); }
            }
            return true;
        }

        static void Do(Assets assets, string[] words)
        {
            switch (words[0])
            {
                case "buttons":
                    foreach (var b in Active())
                        Say($"  {b.name} (in {(b.transform.parent ? b.transform.parent.name : "-")})");
                    break;
                case "tap" when words.Length == 2:
                    // A finger waits for the button to show, up to ten seconds.
                    Button button = null;
                    Engine.RunUntil(() => (button = Active().FirstOrDefault(b => b.name == words[1])) != null, Mathf.CeilToInt(10f / Engine.frameTime));
                    if (button == null) { Say($"error: no active button named {words[1]}"); break; }
                    button.Press();
                    Engine.RunSeconds(0.5f);
                    break;
                case "draw":
                    Draw(words.Skip(1).Select(Point).ToArray());
                    break;
                case "race":
                    Race(assets);
                    break;
                case "wait" when words.Length == 2:
                    Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "state":
                    State();
                    break;
                default:
                    Say("error: unknown command: " + string.Join(" ", words));
                    break;
            }
        }

        // Those a finger reaches: active, interactable, past their Start, under no canvas group that lets
        // rays through, no canvas turned off and, on its nearest canvas, no raycaster turned off.
        static Button[] Active() => Object.FindObjectsOfType<Button>()
            .Where(b => b.tappable && Reached(b.transform)).OrderBy(b => b.name).ToArray();

        static bool Reached(Transform t)
        {
            bool groups = true, raycaster = true;
            for (; t != null; t = t.parent)
            {
                if (t.GetComponents<Canvas>().Any(c => !c.enabled)) return false;
                var r = t.GetComponent<GraphicRaycaster>();
                if (raycaster && r != null && !r.enabled) return false;
                raycaster &= !t.GetComponent<Canvas>();
                foreach (var g in groups ? t.GetComponents<CanvasGroup>() : new CanvasGroup[0])
                {
                    if (g.enabled && !g.blocksRaycasts) return false;
                    groups &= !g.ignoreParentGroups;
                }
            }
            return true;
        }

        static Vector2 Point(string word)
        {
            var xy = word.Split(',');
            if (xy.Length != 2) throw new FormatException();
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        // Before the race, the stroke waits for the draw step; in the race it gives new legs.
        static void Draw(Vector2[] area)
        {
            var gm = GameManager.instance;
            if (gm == null) { Say("error: no level"); return; }
            // The drawing plane grows in for a quarter second after "DRAW!", as the session waits.
            if (!gm.raceIsStarted) { Play.Wait("the draw step", () => Play.Text(gm) == "DRAW!", 10); Engine.RunSeconds(0.5f); }
            if (area.Length == 0) { Play.Stroke(); return; }
            // The drawing area is the drawing plane's box as its camera sees it.
            var ex = gm.lineDrawingExtrusion;
            var box = ex.planeCollider.bounds;
            var screen = area.Select(p => ex.camera.WorldToScreenPoint(new Vector3(
                box.min.x + p.x * box.size.x, box.min.y + p.y * box.size.y, box.center.z))).Select(s => (s.x, s.y)).ToArray();
            Play.Stroke(screen);
        }

        static void Race(Assets assets)
        {
            var gm = GameManager.instance;
            if (gm == null) { Say("error: no level"); return; }
            Play.Wait("the race start (draw first)", () => gm.raceIsStarted, 5);
            Play.Wait("the finishing line", () => gm.player.hasEnteredFinishingLine, 120);
            bool won = gm.player.finishedFirst;
            Say("race bar (0 to 100): " + Bar());
            Say($"race {(won ? "won" : "lost")}: level now {CurrentLevel.instance.currentLevel}, lose count {assets.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel").value}");
            Play.Wait("the level-end panel", () => Active().Any(b => b.GetComponentInParent<UIPanelLevelEndInterface>()), 15);
            Engine.RunSeconds(0.5f);
        }

        // The HUD's race bar: each racer's icon, by its place between the bar's ends.
        static string Bar() => string.Join(", ", Object.FindObjectsOfType<UIRaceProgression>().OrderBy(i => i.name)
            .Select(i => $"{i.name} {i.transform.localPosition.x:0}"));

        // Active, and not hidden by its own canvas group or canvas.
        static bool Shown(Transform t) => t.gameObject.activeSelf && !t.GetComponents<CanvasGroup>().Any(g => g.enabled && g.alpha <= 0f)
                                          && !t.GetComponents<Canvas>().Any(c => !c.enabled);

        static void State()
        {
            var scene = SceneManager.GetActiveScene();
            Say($"  scene {scene.buildIndex} ({scene.name}); level {(GameManager.instance != null ? GameManager.instance.currentLevel : CurrentLevel.instance.currentLevel)}" +
                $"; main currency {CurrencyManager.Instance.MainCurrency.currentAmount}; keys {PlayerPrefs.GetInt(ChestRoomKeysManager.TOTAL_COLLECTED_KEY, 0)}");
            var shop = Object.FindObjectOfType<TalraTia.Tool.Shop.Shop>();
            var worn = shop == null ? "" : string.Join(", ", shop.currentlyUsedSkins.Where(p => p.Value != null).Select(p => $"{p.Key.name}: {p.Value.name}"));
            Say("  worn skin: " + (worn == "" ? "none" : worn));
            if (HubScene.State() is string hub) Say("  " + hub);
            if (GameManager.instance != null && GameManager.instance.raceIsStarted) Say("  race bar (0 to 100): " + Bar());
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && (t is RectTransform || t.GetComponent<Canvas>())).OrderBy(t => t.name))
            {
                var panels = Enumerable.Range(0, root.childCount).Select(root.GetChild).Where(Shown).Select(c => c.name).ToArray();
                if (panels.Length > 0) Say($"  {root.name}: {string.Join(", ", panels)}");
            }
        }
    }
}
