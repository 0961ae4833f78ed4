/*
 * Hands out praise words in round-robin order, translated through the localization manager; each
 * call moves the front word to the back of the shared list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerfectMessages {

    public static List<string> perfectMessages = new List<string> () {"great", "wonderful", "awesome", "perfect", "gorgeous", "terrific", "marvelous", "fabulous", "fantastic", "spectacular", "splendid"};
    private static string s;

    public static string GetPerfectMessage() {

        // On the first call this takes great, leaves wonderful in front and returns the
        // translation of great.
        s = perfectMessages [0];
        perfectMessages.RemoveAt (0);
        perfectMessages.Add (s);
        return TalroDor.Internal.Localization.AALocalizationManager.Translate (s);
    }
}
