/*
 * Creatable asset sharing a List of int; Get returns the stored list itself, so edits change the
 * asset.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List int", menuName = "AA/Global Variables/Create Global List int")]
    public class GlobalListInt : IGlobalValue<List<int>>
    {
    }

}
