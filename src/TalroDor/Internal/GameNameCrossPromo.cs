/*
 * Holds only a TextMeshPro text reference set in the Inspector; no behaviour.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class GameNameCrossPromo : MonoBehaviour
    {
        public TextMeshProUGUI text;
    }
}
