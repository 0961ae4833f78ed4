/*
 * Empty MonoBehaviour with no fields or behaviour; it only attaches to GameObjects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

namespace TalroDor.Internal
{
    class UnityRestClient : MonoBehaviour
    {
    }
}
