/*
 * A pickable reward whose OnCollect does nothing until a subclass overrides it.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class RewardPrefab : Pickable
    {
        public virtual void OnCollect(int index = 0, System.Action callback = null)
        {

        }
    }
}
