// The world map, build index 4, the scene after the main game's (3): a won or lost level
// loads it when the AB flag useWorldMap is on (--world-map yes puts that flag among the validated
// AB tests, so the game's own AB-test start sets it). The map's data: two themes of four levels,
// each theme a prefab of level markers (cylinder, path to the next, level number, ring of particles).
// WorldLevelManager shows the current level's theme and preloads scene 2, which hands over to the
// main game; its Play button (WorldMapPlay) fades in and lets that load through.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber.WorldMap;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class WorldMapScene
    {
        public const int LevelsByTheme = 4;
        static Assets assets;
        static WorldMapData data;

        public static bool Option(string name, string value)
        {
            if (name != "--world-map") return false;
            worldMap = value == "yes";
            return true;
        }
        static bool worldMap;

        /// <summary>Makes the map's data and theme prefabs and lists the scene.</summary>
        public static void Register(Assets a)
        {
            assets = a;
            data = ScriptableObject.CreateInstance<WorldMapData>();
            data.name = "WorldMapData";
            data.levelsByTheme = LevelsByTheme;
            data.themeDatas = new List<IWorldMapThemeData> { Theme("Theme 1", Color.green), Theme("Theme 2", Color.cyan) };
            if (worldMap)
            {
                var ab = assets.Get<AAABTests>("AAABTests");
                var validated = (GlobalBool[])Assets.Field(typeof(AAABTests), "ValidatedABTests").GetValue(ab) ?? new GlobalBool[0];
                Assets.Set(ab, "ValidatedABTests", validated.Append(assets.Get<GlobalBool>("useWorldMap")).ToArray());
            }
            SceneManager.Register(4, "WorldMap", Build);
        }

        static Material Mat(string name, Color c) => new Material((Shader)null) { name = name, color = c };

        static IWorldMapThemeData Theme(string name, Color current)
        {
            var themeData = ScriptableObject.CreateInstance<WorldMapThemeData>();
            themeData.name = name + " data";
            themeData.datas = Enumerable.Range(0, LevelsByTheme).Select(i => new IThemeData()).ToList();
            themeData.prefab = Engine.Asset(() =>
            {
                var theme = new GameObject(name).AddComponent<WorldMapTheme>();
                theme.datas = themeData;
                theme.matLocked = Mat("locked", Color.gray);
                theme.matCompleted = Mat("completed", Color.white);
                theme.matCurrent = Mat("current", current);
                theme.matGround = Mat("ground", Color.black);
                for (int i = 0; i < LevelsByTheme; i++)
                {
                    var level = new GameObject("Level " + (i + 1)).AddComponent<WorldMapLevel>();
                    level.transform.SetParent(theme.transform);
                    level.transform.localPosition = new Vector3(3f * i, 0, 2f * (i % 2));
                    level.cylinderRenderer = Part<MeshRenderer>(level, "Cylinder");
                    level.rendererBetweenObstacle = Part<MeshRenderer>(level, "Between");
                    level.betweenLevel = Part<Transform>(level, "BetweenLevel");
                    level.textLevel = Part<TextMeshPro>(level, "TextLevel");
                    Assets.Set(level, "particleCurrentLevel", Part<ParticleSystem>(level, "ParticleCurrentLevel"));
                }
                return theme;
            });
            return themeData;
        }

        static T Part<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        static void Build()
        {
            var map = new GameObject("WorldMap").AddComponent<WorldLevelManager>();
            map.worldMapData = data;
            map.currentLevel = assets.Get<GlobalInt>("currentLevel");
            map.animCurveClickPlay = AnimationCurve.Linear(0, 1, 1, 0);
            var canvas = new GameObject("CANVAS WORLD MAP", typeof(RectTransform), typeof(Canvas));
            var play = Prefab.Tap(Prefab.Child<RectTransform>(canvas.transform, "WorldMapPlay"), map.OnClickedButtonPlay);
            map.buttonPlay = play.transform;
            map.gameObject.AddComponent<Shown>();
        }

        /// <summary>Host only: says which theme and levels the map shows once it has drawn them.</summary>
        public class Shown : MonoBehaviour
        {
            IEnumerator Start()
            {
                yield return null;
                var theme = GetComponent<WorldLevelManager>().currentTheme;
                var levels = theme.levels.Select(l => l.textLevel.text + (l.GetComponentInChildren<ParticleSystem>(true).gameObject.activeSelf ? " (current)" : ""));
                System.Console.WriteLine($"[host] frame {Time.frameCount}: world map: {theme.datas.name.Replace(" data", "")}, levels {string.Join(", ", levels)}");
            }
        }
    }
}
