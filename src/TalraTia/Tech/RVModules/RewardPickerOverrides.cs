/*
 * Asset holding the picking exceptions that RVModule reads, and that Awake may replace with the
 * server list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.RVModules
{
    [CreateAssetMenu(fileName = "RewardPickerOverrides", menuName = "TalraTia/RV module/Overrides")]
    public class RewardPickerOverrides : ScriptableObject
    {
        public List<PickingException> list = new List<PickingException>();    

    }
}
