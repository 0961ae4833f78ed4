// Issue 20: the level objects from level 3 on, met in a race through the host's main scene and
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
    public class LevelObjectsTests : EngineTest
    {
        Assets assets;

        // A short flat stroke: legs too short to climb or to clear a spike.
        internal static readonly (float, float)[] Poor = { (520, 1000), (560, 1002), (600, 1000) };

        GameManager Race(int level, (float, float)[] stroke, System.Action<Assets> before = null)
        {
            var gm = RaceTests.Boot(level, out assets, before);
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(stroke);
            Assert.True(Engine.RunUntil(() => gm.raceIsStarted, 600));
            return gm;
        }

        [Fact]
        public void APoorStrokeLetsTheOpponentFinishFirstAndTheRetryKeepsTheLevel()
        {
            var gm = Race(2, Poor);
            Assert.True(Engine.RunUntil(() => gm.player.hasEnteredFinishingLine, 6000));
            Assert.True(gm.opponent.finishedFirst);
            Assert.False(gm.player.finishedFirst);
            Assert.Equal(1, assets.Get<GlobalPlayerPrefsInt>("countTotalLoseCurrentLevel").value);
            var over = Object.FindObjectOfType<UIPanelGameOver>();
            Assert.True(Engine.RunUntil(() => over.buttonNextLevel.gameObject.activeInHierarchy, 600));
            over.buttonNextLevel.OnClicked();
            Assert.True(Engine.RunUntil(() => GameManager.instance != gm && GameManager.instance != null && GameManager.instance.level != null, 900));
            Assert.Equal(2, GameManager.instance.currentLevel);
            Assert.Empty(Engine.exceptions);
        }
    }
}
