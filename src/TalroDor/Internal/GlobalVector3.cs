/*
 * Creatable asset holding one shared Vector3; value, Get and Set come from IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine.Serialization;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Vector3", menuName = "AA/Global Variables/Create Global Vector3")]
    public class GlobalVector3 : IGlobalValue<Vector3>
    {
    }

}
