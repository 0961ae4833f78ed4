/*
 * Creatable asset sharing a List of Vector3; Get returns the stored list itself, so edits through
 * it change the asset.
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
    [CreateAssetMenu(fileName = "new Global List Vector3", menuName = "AA/Global Variables/Create Global List Vector3")]
    public class GlobalListVector3 : IGlobalValue<List<Vector3>>
    {
    }

}
