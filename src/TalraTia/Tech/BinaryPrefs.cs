/*
 * A saved key/value store used like PlayerPrefs. Values live in memory and ForceSave writes them
 * to one file (one "kind<TAB>key<TAB>value" line each, key and value escaped), which is read
 * back on first use. FilePath names the file (default: under Application.persistentDataPath);
 * setting it drops the values in memory and loads that file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace TalraTia.Tech {
  public static class BinaryPrefs {
    /// <summary>
    /// Loaded lazily through Values; only SetInt and SetString write to it, so it holds just ints
    /// and strings, and ForceSave treats every non-int as a string.
    /// </summary>
    private static Dictionary<string, object> values;
    private static string filePath;

    public static string FilePath {
      // While no path has been set, or after it is set to null, the default file is used.
      get => filePath ?? Path.Combine(Application.persistentDataPath, "binaryprefs.txt");
      set {
        filePath = value;
        // Values not yet written by ForceSave are dropped here; the next access loads the new
        // file.
        values = null;
      }
    }

    private static Dictionary<string, object> Values {
      get {
        if (values == null) {
          Load();
        }

        return values;
      }
    }

    private static void Load() {
      values = new Dictionary<string, object>();
      if (!File.Exists(FilePath)) {
        return;
      }

      foreach (string line in File.ReadAllLines(FilePath)) {
        string[] parts = line.Split('\t');
        // Lines without exactly three tab-separated parts are skipped; Escape turns tabs into
        // backslash-t, so lines written by ForceSave split in three.
        if (parts.Length != 3) {
          continue;
        }

        string key = Unescape(parts[1]);
        // Kind "i" is parsed as an int and any other kind is kept as a string; a later line with
        // the same key overwrites an earlier one.
        values[key] = parts[0] == "i"
          ? int.Parse(parts[2], CultureInfo.InvariantCulture)
          : (object) Unescape(parts[2]);
      }
    }

    public static void ForceSave() {
      var text = new StringBuilder();
      foreach (KeyValuePair<string, object> pair in Values) {
        string value = pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string) pair.Value);
        text.Append(pair.Value is int ? "i" : "s").Append('\t').Append(Escape(pair.Key)).Append('\t').Append(value).Append('\n');
      }

      // GetFullPath comes first, so a bare file name still yields a directory to create.
      string directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
      Directory.CreateDirectory(directory);
      File.WriteAllText(FilePath, text.ToString());
    }

    /// <summary>
    /// Backslashes are doubled first, so the backslashes added for tab, newline and return are not
    /// doubled again.
    /// </summary>
    private static string Escape(string s) =>
      s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

    private static string Unescape(string s) {
      var text = new StringBuilder();
      for (int i = 0; i < s.Length; i++) {
        // A backslash takes the next character: t, n and r become their control characters and any
        // other (such as a second backslash) is kept; a lone trailing backslash stays as is.
        if (s[i] == '\\' && i + 1 < s.Length) {
          char c = s[++i];
          text.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
        } else {
          text.Append(s[i]);
        }
      }

      return text.ToString();
    }

    public static int GetInt(string key, int defaultValue = 0) =>
      Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

    public static void SetInt(string key, int value) => Values[key] = value;

    public static string GetString(string key, string defaultValue = "") =>
      Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

    public static void SetString(string key, string value) => Values[key] = value ?? "";

    public static void DeleteKey(string key) => Values.Remove(key);
  }
}
