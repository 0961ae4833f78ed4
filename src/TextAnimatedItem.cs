/*
 * Holds the text label and rect transform of a pooled floating amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = TMPro.TextMeshProUGUI;
using TMPro;

public class TextAnimatedItem : MonoBehaviour
{
    public TextMeshProUGUI Text;

    public RectTransform Tr;
}
