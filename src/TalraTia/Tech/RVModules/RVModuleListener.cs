/*
 * Shows each listed GameObject only while the module is in that pair's state, subscribing in Start
 * and unsubscribing on destroy.
 */
using System;
using UnityEngine;

namespace TalraTia.Tech.RVModules
{
    public class RVModuleListener : MonoBehaviour
    {

        [SerializeField] protected RVModule module;

        public DisplayPair[] displayPairs;

        public virtual void Start()
        {
            module.StateChanged += OnStateChange;
            // Called directly so the panels match the current state before the first change.
            OnStateChange(module.State);
        }

        protected virtual void OnStateChange(RVModuleState state)
        {
            foreach (DisplayPair pair in displayPairs)
            {
                // Several pairs may share one state, and all of them show together.
                pair.root.SetActive(pair.state == state);
            }
        }

        protected virtual void OnDestroy()
        {
            module.StateChanged -= OnStateChange;
        }
    }

    [Serializable]
    public class DisplayPair
    {
        public GameObject root;
        public RVModuleState state;
    }
}
