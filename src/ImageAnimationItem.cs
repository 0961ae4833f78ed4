/*
 * Holds the image and rect transform of one pooled flying icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimationItem : MonoBehaviour
    {
        public Image Img;

        public RectTransform Tr;
    }
