// The start: plays Unity's part. Lists the scenes (Scenes.cs), names the save file, plays the
// session of Play.cs from scene 0 while the game's log goes to the console, then runs the frame
// loop for the given time.
// Usage: dotnet run --project host [-- [--seconds N] [--save PATH] [--ab FLAG]...]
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
            string save = Path.Combine(Path.GetTempPath(), "game-save.prefs");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
                else if (args[i] == "--save") save = args[i + 1];
                else if (args[i] == "--ab") LevelObjects.forcedFlags.Add(args[i + 1]);
                else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
            }

            PlayerPrefs.UseFile(save);
            var assets = Scenes.Register();
            Console.WriteLine($"[host] save file {save}; loading scene 0");
            SceneManager.sceneLoaded += (s, m) => Console.WriteLine($"[host] frame {Time.frameCount}: scene {s.buildIndex} ({s.name}) loaded");
            bool played = Play.Run(assets);
            Engine.RunSeconds(seconds);
            PlayerPrefs.Save();

            var scene = SceneManager.GetActiveScene();
            Console.WriteLine($"[host] stopped at frame {Time.frameCount}, t={Time.time:0.00} s, scene {scene.buildIndex} ({scene.name}); {Engine.exceptions.Count} exception(s) in the game's messages");
            return played ? 0 : 1;
        }
    }
}
