/*
 * Creatable asset holding one shared AnimationCurve; storage, Get and Set all come from
 * IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Animation Curve", menuName = "AA/Global Variables/Create Global Animation Curve")]
    public class GlobalAnimationCurved : IGlobalValue<AnimationCurve>
    {
    }

}
