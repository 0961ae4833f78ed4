/*
 * Declares an Unlockable component that references another Unlockable, and a manager holding a
 * list of them.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace TalroDor.Internal
{
    public class Unlockable : MonoBehaviour
    {
        public Unlockable data;
    }

    public class UnlockableManagerBase : MonoBehaviour
    {
        public List<Unlockable> list;
    }
}
