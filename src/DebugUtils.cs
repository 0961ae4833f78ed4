/*
 * Formats arrays and dictionaries as brace-wrapped, comma-separated text for debug logs, and
 * returns the word null for a null argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class DebugUtils {
    public static string ToString(Array array) {
        if (array == null) return "null";
        // Cast<object> boxes value-type elements so each prints with its own ToString; an int
        // array 1, 2, 3 gives {1, 2, 3}.
        return "{" + String.Join(", ", array.Cast<object>().Select(o => o == null ? "null" : o.ToString()).ToArray()) + "}";
    }

    public static string ToString<TKey , TValue>(Dictionary<TKey , TValue> dict) {
        if (dict == null) return "null";
        return "{" + String.Join(", " , dict.Select(kvp => kvp.Key.ToString() + ":" + (kvp.Value == null ? "null" : kvp.Value.ToString())).ToArray()) + "}";
    }
}
