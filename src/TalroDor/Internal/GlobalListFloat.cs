/*
 * Creatable asset sharing a List of float; Get returns the stored list itself, so edits through it
 * change the asset.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List float", menuName = "AA/Global Variables/Create Global List float")]
    public class GlobalListFloat : IGlobalValue<List<float>>
    {
    }

}
