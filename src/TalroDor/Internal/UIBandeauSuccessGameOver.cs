/*
 * Holds references to a banner's panel image, border, text and reflection parent, and defines no
 * behaviour of its own.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class UIBandeauSuccessGameOver : MonoBehaviour
    {
        public Image imagePanel;
        public Image imagePanelBorder;
        public TextMeshProUGUI text;
        public RectTransform reflectImagesParent;

    }
}
