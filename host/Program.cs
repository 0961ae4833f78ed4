// The start: plays Unity's part. Lists the scenes (Scenes.cs), names the save (PlayerPrefs in PATH,
// BinaryPrefs in PATH.binary), plays the session of Play.cs, or the typed commands of Commands.cs,
// from scene 0 while the game's log goes to the console, then runs the frame loop for the given
// time and quits as Unity does (OnApplicationQuit, PlayerPrefs saved).
// Usage: dotnet run --project host [-- [--seconds N] [--save PATH] [--commands FILE|-] [--hours-away N]
//        [--world-map yes] [--ab FLAG]... [--skins-gameplay robot|helico] [--gdpr yes] [--promo FILE]]
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = 1f;
            string save = Path.Combine(Path.GetTempPath(), "game-save.prefs"), commands = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
                else if (args[i] == "--save") save = args[i + 1];
                else if (args[i] == "--ab") LevelObjects.forcedFlags.Add(args[i + 1]);
                else if (args[i] == "--commands") commands = args[i + 1];
                else if (args[i] == "--hours-away") UpgradeScene.hoursAway = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                else if (SettingsMenu.Option(args[i], args[i + 1]) || WorldMapScene.Option(args[i], args[i + 1]) || Props.Option(args[i], args[i + 1])) { }
                else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
            }

            PlayerPrefs.UseFile(save);
            TalraTia.Tech.BinaryPrefs.FilePath = save + ".binary";
            var assets = Scenes.Register();
            Console.WriteLine($"[host] save file {save}; loading scene 0");
            SceneManager.sceneLoaded += (s, m) => Console.WriteLine($"[host] frame {Time.frameCount}: scene {s.buildIndex} ({s.name}) loaded");
            bool played = commands == null ? Play.Run(assets)
                : Commands.Run(assets, commands == "-" ? Console.In : new StreamReader(commands));
            Engine.RunSeconds(seconds);
            Engine.Quit();

            var scene = SceneManager.GetActiveScene();
            Console.WriteLine($"[host] stopped at frame {Time.frameCount}, t={Time.time:0.00} s, scene {scene.buildIndex} ({scene.name}); {Engine.exceptions.Count} exception(s) in the game's messages");
            return played ? 0 : 1;
        }
    }
}
