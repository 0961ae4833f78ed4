/*
 * Tests three engine-side systems against hand-built assets: the void ScriptableObject event and
 * its listener components, the level manager's choice of level by number from named lists, and the
 * colour manager's painting of mapped materials per level. Each class derives from EngineTest, so
 * the engine is reset before and after every test. Private serialized fields are set by reflection
 * through Inspector.Set, which searches the runtime type and its base types. Listeners are created
 * inside Engine.Build, and the tests then drive the assets directly and check counters, names or
 * material colours.
 */
using System.Collections.Generic;
using System.IO;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class SOEventTests : EngineTest
    {
        /// <summary>
        /// Creates a listener component of the given type on a fresh GameObject and wires its
        /// "soGameEvent" and "response" fields. It returns both the component and its object, so a
        /// test can silence the listener either by disabling the component or by deactivating the
        /// object. The local is assigned inside the callback, so the returned listener is only
        /// non-null when Build runs that callback before it returns.
        /// </summary>
        static (TListener listener, GameObject go) Listen<TListener>(object gameEvent, UnityEventBase response) where TListener : Component
        {
            TListener listener = null;
            var go = new GameObject("listener");
            Engine.Build(() => listener = go.AddComponent<TListener>().Set("soGameEvent", gameEvent).Set("response", response));
            return (listener, go);
        }

        [Fact]
        public void VoidEventReachesEnabledListenersOnly()
        {
            var ev = Inspector.Asset<AAGameEvent>("OnStart");
            int first = 0, second = 0;
            var r1 = new UnityEvent(); r1.AddListener(() => first++);
            var r2 = new UnityEvent(); r2.AddListener(() => second++);
            // The first listener is of a derived listener type, and it must react to the event
            // exactly as the base AAGameEventListener does.
            var (_, go1) = Listen<AAGameEventListener_OnClickedStartButton>(ev, r1);
            var (l2, _) = Listen<AAGameEventListener>(ev, r2);

            ev.Raise();
            Assert.Equal((1, 1), (first, second));

            go1.SetActive(false);
            l2.enabled = false;
            // Invoke is called here instead of Raise. Both are expected to reach the listeners, so
            // both must respect the disabled states set above.
            ev.Invoke();
            Assert.Equal((1, 1), (first, second));

            // Only the component is re-enabled, and go1 stays inactive. Expected counts are
            // therefore (1, 2), not (2, 2).
            l2.enabled = true;
            ev.Raise();
            Assert.Equal((1, 2), (first, second));
        }
    }

    public class LevelManagerTests : EngineTest
    {
        static LevelInterface Level(string name) => Engine.Asset(() => new GameObject(name).AddComponent<LevelInterface>());

        /// <summary>
        /// Fills "main" with L1..Lregular and B1..Bbonus, and fills "opponent" with a single level.
        /// It sets the bonus frequency and the restart level by reflection, then calls INIT, which
        /// runs last so that it sees the two lists and both settings.
        /// </summary>
        static LevelManagerInterface Manager(int regular, int bonus, int frequency, int restartAt)
        {
            var list = new LEVELS();
            for (int i = 1; i <= regular; i++) list.levels.Add(Level("L" + i));
            for (int i = 1; i <= bonus; i++) list.levelBonus.Add(Level("B" + i));
            var other = new LEVELS();
            other.levels.Add(Level("other"));
            var frequencyValue = Inspector.Asset<GlobalInt>("bonus frequency");
            frequencyValue.value = frequency;
            var manager = Inspector.Asset<LevelManagerInterface>("LevelManager");
            manager.dicLevels.Add("main", list);
            manager.dicLevels.Add("opponent", other);
            manager.Set("levelBonusFrequency", frequencyValue).Set("restartListAtLevel", restartAt).INIT();
            return manager;
        }

        [Fact]
        public void ReadsTheNamedListAndMixesInBonusLevels()
        {
            var manager = Manager(regular: 10, bonus: 2, frequency: 5, restartAt: -1);
            string[] played = new string[12];
            for (int level = 1; level <= 12; level++) played[level - 1] = manager.GetLevel(level, "main").name;
            // With a frequency of 5, level numbers 5 and 10 give B1 and B2. Every regular level
            // after a bonus shifts back by the number of bonuses so far, so level 6 gives L5 and
            // level 12 gives L10.
            Assert.Equal(new[] { "L1", "L2", "L3", "L4", "B1", "L5", "L6", "L7", "L8", "B2", "L9", "L10" }, played);
            Assert.Equal("L10", manager.lastLevelPlayed.name);
            // The opponent list holds one level, yet level 3 still resolves to it instead of
            // failing.
            Assert.Equal("other", manager.GetLevel(3, "opponent").name);
        }

        [Fact]
        public void PastTheEndTheListRestartsAtTheConfiguredLevel()
        {
            var manager = Manager(regular: 10, bonus: 0, frequency: 5, restartAt: 3);
            Assert.Equal("L10", manager.GetLevel(10, "main").name);
            // Past the last level, restartAt 3 makes level 11 map to L3 and level 12 to L4.
            Assert.Equal("L3", manager.GetLevel(11, "main").name);
            Assert.Equal("L4", manager.GetLevel(12, "main").name);

            var noRestart = Manager(regular: 10, bonus: 0, frequency: 5, restartAt: -1);
            // With restartAt -1, level 11 wraps around to the first level.
            Assert.Equal("L1", noRestart.GetLevel(11, "main").name);
        }
    }

    public class ColorManagerTests : EngineTest
    {
        [Fact]
        public void SetColorsPaintsTheMappedMaterialsWithTheLevelsTheme()
        {
            var ground = new Material((Shader)null) { name = "ground" };
            var sky = new Material((Shader)null) { name = "sky" };
            var frequency = Inspector.Asset<GlobalInt>("frequency");
            frequency.value = 5;
            var themeA = new IColorManager.LevelColors(new List<string>());
            themeA.stringColorDictionary.Add("ground", Color.red);
            themeA.stringColorDictionary.Add("sky", Color.blue);
            var themeB = new IColorManager.LevelColors(new List<string>());
            themeB.stringColorDictionary.Add("ground", Color.green);
            var manager = Inspector.Asset<IColorManager>("ColorManager");
            manager.Set("changeColorFrequency", frequency);
            manager.levelColors = new List<IColorManager.LevelColors> { themeA, themeB };
            manager.dicoKeyMat = new Dictionary<string, List<IColorManager.AAMaterial>>
            {
                ["ground"] = new List<IColorManager.AAMaterial> { new IColorManager.AAMaterial(ground) },
                ["sky"] = new List<IColorManager.AAMaterial> { new IColorManager.AAMaterial(sky), null },
            };

            manager.SetColors(5);
            Assert.Equal((Color.red, Color.blue), (ground.color, sky.color));

            // Level 6 takes the second theme. That theme has no "sky" entry, so the sky material
            // keeps its earlier blue.
            manager.SetColors(6);
            Assert.Equal((Color.green, Color.blue), (ground.color, sky.color));

            // Level 11 returns to the first theme, which fits a change every 5 levels wrapping
            // over two themes. The second argument delays the colour, so it is only checked after
            // 1.1 seconds have run.
            manager.SetColors(11, 1f);
            Engine.RunSeconds(1.1f);
            Assert.Equal(Color.red, ground.color);
        }
    }
}
