/*
 * Creatable asset holding a shared List of Color. Menu order -100 places its Create entry before
 * entries with the default order.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List<Color>", menuName = "AA/Global Variables/Create Global List<Color>" , order = -100)]
    public class GlobalListColor : IGlobalValue<List<Color>>
    {
    }

}
