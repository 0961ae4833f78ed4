// The start's typed commands, the quit as Unity's, one save for the whole game, a
// current phone.
using System;
using System.IO;
using System.Linq;
using Host;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CommandsTests : EngineTest
    {
        readonly string save = Path.Combine(Path.GetTempPath(), $"commands-{Guid.NewGuid():N}.prefs");

        public override void Dispose()
        {
            WorldMapScene.Option("--world-map", "no");
            LevelObjects.forcedFlags.Clear();
            base.Dispose();
            File.Delete(save);
            File.Delete(save + ".binary");
            File.Delete(save + ".commands");
        }

        // A start of the host on the save file (its static state fresh, as a new process's).
        string Start(string commands, params string[] options)
        {
            RaceTests.Fresh();
            File.WriteAllText(save + ".commands", commands);
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try { Assert.Equal(0, Program.Main(new[] { "--save", save, "--commands", save + ".commands", "--seconds", "0" }.Concat(options).ToArray())); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void TheExampleFilePlaysLevelOneToTheClaimAndASecondRunKeepsCoinsAndLevel()
        {
            string first = Start(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "level1.commands")));
            Assert.Contains("[host] race won: level now 2", first);
            Assert.Contains("[host]   scene 3 (Main); level 2; main currency 15; keys 0", first);
            Assert.Contains("[host]   buttonStart (in uiPanelInGame)", first);

            Assert.True(File.Exists(save + ".binary"));   // the coins' store beside the save
            string second = Start("state\nquit\nstate\n");
            Assert.Contains("[host]   scene 3 (Main); level 2; main currency 15;", second);
            Assert.Equal(2, second.Split("> state").Length);   // quit stops reading
        }

        [Fact]
        public void UnknownCommandsAndNamesSayOneErrorAndTheHostGoesOn()
        {
            string output = Start("fly\ntap nothing\ndraw 0.5\nwait 0.1\nstate\n");
            Assert.Contains("[host] error: unknown command: fly", output);
            Assert.Contains("[host] error: no active button named nothing", output);
            Assert.Contains("[host] error: bad number in: draw 0.5", output);
            Assert.Contains("[host]   scene 3 (Main); level 1", output);
        }

        // The HUD's race bar: the game's progressions move both icons from the start towards the end.
        [Fact]
        public void TheRaceBarShowsBothRacersProgress()
        {
            string output = Start("tap buttonStart\ndraw\nwait 2\nstate\nrace\n");
            Assert.Matches(@"race bar \(0 to 100\): IconChallenger [1-9]\d?, IconPlayer [1-9]\d?\n", output.Replace("\r", ""));
            Assert.Matches(@"\] race bar \(0 to 100\): IconChallenger 9\d, IconPlayer 9\d", output);
        }

        // Under the ski-jump finale the success panel waits for the landing, whose coins the claim (x5) includes.
        [Fact]
        public void TheJumpFinalesPanelComesAfterTheLandingAndItsClaimIncludesTheLandingCoins()
        {
            string output = Start("tap TestAppButton\ntap TestAppNextLevel\ntap TestAppNextLevel\ntap TestAppNextLevel\ntap TestAppApplyLevel\n" +
                "tap TestAppButton\ntap buttonNextLevel\ntap NewItemClose\ntap buttonStart\ndraw\nrace\ntap claimRvBtn\nwait 8\nstate\n", "--ab", "_ABT_120_ENDGAME_JUMP");
            Assert.True(output.IndexOf("lands at x=90 on Arrival 3") < output.IndexOf("[host] > tap claimRvBtn"));
            Assert.Contains("[host]   scene 3 (Main); level 5; main currency 150;", output);
        }

        // The map's Play, tapped as soon as the map loads, reaches it only after its first frame (its Start).
        [Fact]
        public void PlayTappedAsTheWorldMapLoadsGoesToTheNextLevel()
        {
            string output = Start("tap buttonStart\ndraw\nrace\ntap claimRvBtn\ntap WorldMapPlay\nstate\n", "--world-map", "yes");
            Assert.Contains("[host]   scene 3 (Main); level 2", output);
            Assert.Contains("0 exception(s)", output);
        }

        // Level 2 draws just after the opponent search (its plane still growing); the quests' copies are told apart.
        [Fact]
        public void AtLevelTwoAStrokeRightAfterTheStartRacesAndEachQuestButtonHasItsOwnName()
        {
            Start(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "level1.commands")));
            string second = Start("tap QuestsButton\nbuttons\ntap CloseQuests\ntap buttonStart\ndraw\nrace\n");
            foreach (var n in new[] { 1, 2, 3 }) Assert.Contains($"[host]   ClaimQuest{n} (in ClaimDock)", second);
            Assert.Matches(@"\[host\] race (won|lost): level now", second);
        }
    }
}
