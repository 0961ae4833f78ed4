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
            var (_, go1) = Listen<AAGameEventListener_OnClickedStartButton>(ev, r1);
            var (l2, _) = Listen<AAGameEventListener>(ev, r2);

            ev.Raise();
            Assert.Equal((1, 1), (first, second));

            go1.SetActive(false);
            l2.enabled = false;
            ev.Invoke();
            Assert.Equal((1, 1), (first, second));

            l2.enabled = true;
            ev.Raise();
            Assert.Equal((1, 2), (first, second));
        }

        [Fact]
        public void TypedEventsPassTheirArguments()
        {
            var heard = new List<object>();
            void Check<TEvent, TListener>(UnityEventBase response, System.Action<TEvent> raise, object expected)
                where TEvent : ScriptableObject where TListener : Component
            {
                var ev = Inspector.Asset<TEvent>(typeof(TEvent).Name);
                Listen<TListener>(ev, response);
                heard.Clear();
                raise(ev);
                Assert.Equal(new[] { expected }, heard);
            }
            UnityEvent<T> One<T>() { var e = new UnityEvent<T>(); e.AddListener(a => heard.Add(a)); return e; }
            UnityEvent<T0, T1> Two<T0, T1>() { var e = new UnityEvent<T0, T1>(); e.AddListener((a, b) => heard.Add((a, b))); return e; }

            Check<AAGameEventBool, AAGameEventListener_OnGameStarted>(One<bool>(), e => e.Raise(true), true);
            Check<AAGameEventInt, AAGameEventListener_OnClickedClaimCoinsButton>(One<int>(), e => e.Raise(7), 7);
            Check<AAGameEventFloat, AAGameEventListenerFloat>(One<float>(), e => e.Raise(0.5f), 0.5f);
            Check<AAGameEventString, AAGameEventListener_OnGameOver>(One<string>(), e => e.Raise("fell"), "fell");
            var target = new GameObject("target");
            Check<AAGameEventGameObject, AAGameEventListenerGameObject>(One<GameObject>(), e => e.Raise(target), target);
            Check<AAGameEventVector3, AAGameEventListenerVector3>(One<Vector3>(), e => e.Raise(Vector3.up), Vector3.up);
            var points = new List<Vector3> { Vector3.zero, Vector3.one };
            Check<AAGameEventListVector3, AAGameEventLIstenerListVector3>(One<List<Vector3>>(), e => e.Raise(points), points);
            Check<AAGameEventIntBool, AAGameEventListenerIntBool>(Two<int, bool>(), e => e.Raise(3, true), (3, true));
            Check<AAGameEventIntInt, AAGameEventListenerIntInt>(Two<int, int>(), e => e.Raise(4, 5), (4, 5));
            var three = new UnityEvent<int, bool, int>();
            three.AddListener((a, b, c) => heard.Add((a, b, c)));
            Check<AAGameEventIntBoolInt, AAGameEventListener_OnLevelCompleted>(three, e => e.Raise(2, true, 150), (2, true, 150));
        }
    }

    public class GlobalValueTests : EngineTest
    {
        [Fact]
        public void PlayerPrefsValuesSurviveSaveAndReload()
        {
            string file = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
            PlayerPrefs.UseFile(file);
            var level = Inspector.Asset<GlobalPlayerPrefsInt>("level");
            var vibration = Inspector.Asset<GlobalPlayerPrefsBool>("vibration");
            var ints = Inspector.Asset<GlobalPlayerPrefsListInt>("ints");
            var names = Inspector.Asset<GlobalPlayerPrefsListString>("features");
            Assert.True(vibration.value);
            Assert.Empty(names.Value);

            level.value = 12;
            vibration.value = false;
            ints.Value = new List<int> { 3, 1, 4 };
            names.Value = new List<string> { "spikes", "water" };
            PlayerPrefs.Save();
            level.value = 99;

            PlayerPrefs.UseFile(file);
            Assert.Equal(12, level.value);
            Assert.False(vibration.value);
            Assert.Equal(new[] { 3, 1, 4 }, ints.Value);
            Assert.Equal(new[] { "spikes", "water" }, names.Value);
            File.Delete(file);
        }

        [Fact]
        public void CurrentLevelStartsAtOneAndKeepsTheLevelSet()
        {
            var current = Inspector.Asset<CurrentLevel>("CurrentLevel");
            var stored = Inspector.Asset<GlobalPlayerPrefsInt>("Current Level");
            stored.SetDefaultValue(0);
            current.Set("m_currentLevel", stored).INIT();

            Assert.Equal(1, CurrentLevel.instance.currentLevel);
            CurrentLevel.instance.currentLevel = 5;
            Assert.Equal(5, CurrentLevel.instance.currentLevel);
            Assert.Equal(5, stored.value);
            current.DOReset();
            Assert.Equal(1, current.currentLevel);
        }
    }

    public class LevelManagerTests : EngineTest
    {
        static LevelInterface Level(string name) => Engine.Asset(() => new GameObject(name).AddComponent<LevelInterface>());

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
            Assert.Equal(new[] { "L1", "L2", "L3", "L4", "B1", "L5", "L6", "L7", "L8", "B2", "L9", "L10" }, played);
            Assert.Equal("L10", manager.lastLevelPlayed.name);
            Assert.Equal("other", manager.GetLevel(3, "opponent").name);
        }

        [Fact]
        public void PastTheEndTheListRestartsAtTheConfiguredLevel()
        {
            var manager = Manager(regular: 10, bonus: 0, frequency: 5, restartAt: 3);
            Assert.Equal("L10", manager.GetLevel(10, "main").name);
            Assert.Equal("L3", manager.GetLevel(11, "main").name);
            Assert.Equal("L4", manager.GetLevel(12, "main").name);

            var noRestart = Manager(regular: 10, bonus: 0, frequency: 5, restartAt: -1);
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

            manager.SetColors(6);
            Assert.Equal((Color.green, Color.blue), (ground.color, sky.color));

            manager.SetColors(11, 1f);
            Engine.RunSeconds(1.1f);
            Assert.Equal(Color.red, ground.color);
        }
    }
}
