/*
 * Two serializable data holders: one carries a description string, and the other holds per-level
 * state flags that IWorldMapTheme sets so that exactly one of current, completed or locked is
 * true.
 */
using UnityEngine;

namespace TalroDor.Internal {
    [System.Serializable]
    public class TextDescription {
        public string description = "checker ShowDrawerChain";
    }

    [System.Serializable]
    public class IThemeData {
        public bool isCurrent = false;
        public bool isCompleted = false;
        public bool isLocked = false;
    }

}
