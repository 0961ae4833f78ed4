/*
 * Creatable asset holding one shared float; all its behaviour is inherited from IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Float", menuName = "AA/Global Variables/Create Global Float")]
    public class GlobalFloat : IGlobalValue<float>
    {
    }

}
