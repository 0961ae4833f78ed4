/*
 * Builds or clears every active Rope on this object and its children.
 */
using UnityEngine;

namespace Raltato {
    public class RopeGroup : MonoBehaviour {

        public void BuildRopes() {
            Rope[] ropes = transform.GetComponentsInChildren<Rope>();
            foreach(Rope r in ropes) {
                r.Build();
            }
        }
        public void ClearRopes() { 
            Rope[] ropes = transform.GetComponentsInChildren<Rope>();
            foreach(Rope r in ropes) {
                r.Clear();
            }
        }
    }
}
