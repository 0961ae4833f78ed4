/*
 * A data asset storing an unlock's progression value, unlocked flag and icon.
 */
using Sirenix.OdinInspector;
using UnityEngine;


namespace TalroDor.Internal
{
    public class UnlockableSO : ScriptableObject
    {
        public float progression;
        public bool isUnlocked;
        public Sprite icon;
    }
}
