/*
 * Opponents' nicknames. customs1 is the source list; NicknameManager fills the shared
 * GlobalListString nicknames from it (shuffled) and GetRandomName draws from that list.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public static class Nickname
    {
        public static GlobalListString nicknames;

        public static string[] customs1 =
        {
            "Speedy", "Rocket", "Climber99", "LegDay", "Zigzag", "Turbo", "Pixel", "Noodle",
            "Sketchy", "Doodler", "Wheelie", "Tornado", "Bolt", "Scribble", "Jumper", "Crawler",
            "Maverick", "Shadow", "Blaze", "Nova"
        };

        public static string GetRandomName()
        {
            if (nicknames == null || nicknames.value == null || nicknames.value.Count == 0)
            {
                return customs1[Random.Range(0, customs1.Length)];
            }
            return nicknames.value[Random.Range(0, nicknames.value.Count)];
        }
    }
}
