/*
 * Creatable asset holding one shared int; its behaviour comes entirely from IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Int", menuName = "AA/Global Variables/Create Global Int")]
    public class GlobalInt : IGlobalValue<int>
    {
    }

}
