/*
 * Marks a menu entry and exposes its Canvas and CanvasGroup to the menu toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class GridTopLeftElement : MonoBehaviour
    {
        public Canvas canvas;
        public CanvasGroup canvasGroup;


    }
}
