/*
 * Empty MonoBehaviour with no fields or behaviour; it only attaches to GameObjects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class AdviewCrossPromo : MonoBehaviour
    {
    }
}
