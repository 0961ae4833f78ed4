/*
 * An empty MonoBehaviour with no fields or methods; it exists only as a component type.
 */
using EasyMobile;
using Sirenix.OdinInspector;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using TalroDor.Internal;

namespace TalroDor.Internal
{
    public class CanvasLevelSelection : MonoBehaviour
    {

    }
}
