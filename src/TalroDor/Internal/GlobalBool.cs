/*
 * Creatable asset holding one shared bool; value, Get and Set are inherited from IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Bool", menuName = "AA/Global Variables/Create Global Bool")]
    public class GlobalBool : IGlobalValue<bool>
    {
        
        
    }

}
