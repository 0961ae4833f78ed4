// Stand-in for UnityEngine.PlayerPrefs: typed values in memory; Save() writes them to the file
// named by UseFile (one "kind key value" line each, key and value JSON-quoted), which UseFile
// reads back on the next start.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Names the save file (null: memory only) and loads what it holds, dropping unsaved values.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t', 3);
                if (p.Length < 3) continue;
                string key = JsonSerializer.Deserialize<string>(p[1]);
                values[key] = p[0] switch
                {
                    "i" => int.Parse(p[2], CultureInfo.InvariantCulture),
                    "f" => float.Parse(p[2], CultureInfo.InvariantCulture),
                    _ => (object)JsonSerializer.Deserialize<string>(p[2]),
                };
            }
        }

        public static void Save()
        {
            if (file == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(file, values.Select(kv => kv.Value switch
            {
                int i => $"i\t{JsonSerializer.Serialize(kv.Key)}\t{i.ToString(CultureInfo.InvariantCulture)}",
                float f => $"f\t{JsonSerializer.Serialize(kv.Key)}\t{f.ToString("R", CultureInfo.InvariantCulture)}",
                _ => $"s\t{JsonSerializer.Serialize(kv.Key)}\t{JsonSerializer.Serialize((string)kv.Value)}",
            }));
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
    }
}
