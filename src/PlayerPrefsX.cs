/*
 * PlayerPrefs for the types it lacks: a bool is stored as an int 0/1, an array as its length
 * under "key" plus one entry per element under "key#i".
 */
using UnityEngine;

/// <summary>
/// Pairs each Get with a Set that uses the same key layout, so a value is read back only through
/// the matching type's method and key. Array reads size themselves from the stored count.
/// </summary>
public static class PlayerPrefsX
{
    public static bool GetBool(string name)
    {
        // A missing key reads as 0 and so as false, and any stored value other than 1 is also
        // false.
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        // HasKey picks the default, so a missing key gives defaultValue while a stored 0 still
        // gives false.
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static int[] GetIntArray(string key)
    {
        // A missing count key gives 0 and so an empty array, never null.
        int[] array = new int[PlayerPrefs.GetInt(key, 0)];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = PlayerPrefs.GetInt(key + "#" + i);
        }
        return array;
    }

    public static void SetIntArray(string key, int[] array)
    {
        // Only the count and entries 0 to n-1 are written, so storing 3 items and then 2 leaves
        // "key#2" saved but never read.
        PlayerPrefs.SetInt(key, array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            PlayerPrefs.SetInt(key + "#" + i, array[i]);
        }
    }

    public static string[] GetStringArray(string key)
    {
        string[] array = new string[PlayerPrefs.GetInt(key, 0)];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = PlayerPrefs.GetString(key + "#" + i);
        }
        return array;
    }

    public static void SetStringArray(string key, string[] array)
    {
        PlayerPrefs.SetInt(key, array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            PlayerPrefs.SetString(key + "#" + i, array[i]);
        }
    }
}
