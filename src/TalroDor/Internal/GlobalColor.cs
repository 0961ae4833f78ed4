/*
 * Creatable asset holding one shared Color, with value, Get and Set inherited from IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Color", menuName = "AA/Global Variables/Create Global Color")]
    [CannotApplyEqualityOperator]
    public class GlobalColor : IGlobalValue<Color>
    {
    }

}
