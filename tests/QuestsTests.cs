// The quests of the main scene (host/QuestsScene.cs): progress from the game's own events
// in a played level, saved at the level's end and read back on the next launch, the quests screen
// opened by its button, a done quest claimed once for its coins, one skipped by the video.
using System;
using System.IO;
using System.Linq;
using Host;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class QuestsTests : SavedGameTest
    {


        static float[] Progress() => QuestsManager.Instance.CurrentSave.CurrentQuests.Select(q => q.Progress).ToArray();

        static QuestType[] Types() => QuestsManager.Instance.CurrentSave.CurrentQuests.Select(q => q.Data.Type).ToArray();

        static double Coins => CurrencyManager.Instance.MainCurrency.currentAmount;

        static void Tap(string name)
        {
            Object.FindObjectsOfType<Button>().First(b => b.name == name && b.isActiveAndEnabled).Press();
            Engine.RunSeconds(2);
        }

        [Fact]
        public void APlayedLevelMovesTheQuestsWhichSurviveARestartAndADoneQuestIsClaimedOnceOrOneSkippedByVideo()
        {
            var gm = RaceTests.Boot(2, out var assets);
            Assert.Equal(new[] { QuestType.DrawXTime, QuestType.EndXTime, QuestType.GrabXCoins }, Types());
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(RaceTests.Curve);
            Engine.Run(2);
            Assert.Equal(new[] { 1f, 0f, 0f }, Progress());
            Assert.True(Engine.RunUntil(() => gm.player.hasEnteredFinishingLine, 6000));
            Engine.Run(2);
            float[] played = Progress();
            Assert.Equal(1f, played[1]);
            Assert.True(played[2] > 0, "coins grabbed");

            // The game quits (Engine.Quit, as Unity quits); the next launch reads the quests back.
            Engine.Quit();
            BinaryPrefs.FilePath = save;
            RaceTests.Boot(3, out assets);
            Assert.Equal(played, Progress());
            Tap("QuestsButton");
            Assert.True(QuestsView.Instance.m_Group.blocksRaycasts);

            double before = Coins;
            Tap("ClaimQuest1");
            Assert.Equal(before + 20, Coins);
            Assert.Equal((QuestType.WinXTime, 0f, 1), (Types()[0], Progress()[0], QuestsManager.Instance.CurrentSave.GlobalQuestProgress));
            QuestsManager.Instance.Claim(0);
            Engine.RunSeconds(2);
            Assert.Equal(before + 20, Coins);

            Tap("SkipQuest1");
            Assert.Equal(before + 20 + 50, Coins);
            Assert.Equal(2, QuestsManager.Instance.CurrentSave.GlobalQuestProgress);
            Assert.Empty(Engine.exceptions);
        }
    }
}
