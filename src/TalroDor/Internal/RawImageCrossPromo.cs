/*
 * Holds only a RawImage reference set in the Inspector; no behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class RawImageCrossPromo : MonoBehaviour
    {
        public RawImage rawImage;
    }
}
