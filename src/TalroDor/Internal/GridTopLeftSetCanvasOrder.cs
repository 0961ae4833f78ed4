/*
 * Opens and closes a vertical menu of GridTopLeftElement children behind a gear image. Each click
 * rebuilds the list of active entries, tweens the grid's vertical spacing between closeValue and
 * openValue over 0.3 s, fades every entry's CanvasGroup, spins the gear a full turn and flips
 * isOpen. Start snaps the menu closed without animation.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class GridTopLeftSetCanvasOrder : MonoBehaviour
    {
        public GridLayoutGroup grid;

        public bool isOpen;

        public float openValue = 8.54f;

        /// <summary>
        /// Negative spacing pulls the cells over one another, so the closed entries stack into one
        /// slot.
        /// </summary>
        public float closeValue = -50.6f;

        public Image imageEngrenage;

        private List<GridTopLeftElement> g;

        private void Start()
        {
            ForceClose();
        }

        /// <summary>
        /// Kept so a click during the animation can stop the previous spacing tween before starting
        /// one in the other direction.
        /// </summary>
        private Tweener floatTweener;

        private void ForceClose()
        {
            GridTopLeftElement[] gridTopLeftElements = GetComponentsInChildren<GridTopLeftElement>();
            g = new List<GridTopLeftElement>();
            GridTopLeftElement[] array = gridTopLeftElements;
            foreach (GridTopLeftElement gridTopLeftElement in array)
            {
                if (gridTopLeftElement.gameObject.activeInHierarchy)
                {
                    g.Add(gridTopLeftElement);
                }
            }
            for (int i = 0; i < g.Count; i++)
            {
                if (g[i] != null && g[i].canvasGroup != null)
                {
                    g[i].canvasGroup.alpha = 0f;
                    g[i].canvasGroup.interactable = false;
                }
            }
            // Assigning a Vector2 with only y set also zeroes the horizontal spacing.
            grid.spacing = Vector2.up * closeValue;
            isOpen = false;
        }

        public void OnClicked()
        {
            if (floatTweener != null)
            {
                floatTweener.Kill();
            }
            // Rebuilt on every click, so entries activated or deactivated since the last toggle
            // are included.
            GridTopLeftElement[] gridTopLeftElements = GetComponentsInChildren<GridTopLeftElement>();
            g = new List<GridTopLeftElement>();
            GridTopLeftElement[] array = gridTopLeftElements;
            foreach (GridTopLeftElement gridTopLeftElement in array)
            {
                if (gridTopLeftElement.gameObject.activeInHierarchy)
                {
                    g.Add(gridTopLeftElement);
                }
            }
            if (isOpen)
            {
                // Starts from the current spacing, not from the end value: closing from -20
                // partway through tweens from -20 to -50.6 over the full 0.3 s.
                floatTweener = DOVirtual.Float(grid.spacing.y, closeValue, 0.3f, DOGridSpacing);
                imageEngrenage.DOKill();
                imageEngrenage.rectTransform.DOLocalRotate(-Vector3.forward * 360f, 0.3f, RotateMode.LocalAxisAdd);
                foreach (GridTopLeftElement item in g)
                {
                    if (item != null && item.canvasGroup != null)
                    {
                        item.canvasGroup.DOKill();
                        item.canvasGroup.DOFade(0f, 0.3f);
                        // Interactivity changes at once while the alpha fades, so closing entries
                        // stop taking clicks immediately.
                        item.canvasGroup.interactable = false;
                    }
                }
            }
            else
            {
                floatTweener = DOVirtual.Float(grid.spacing.y, openValue, 0.3f, DOGridSpacing);
                imageEngrenage.DOKill();
                // LocalAxisAdd adds a turn to the current rotation, so opening spins one way and
                // closing the other.
                imageEngrenage.rectTransform.DOLocalRotate(Vector3.forward * 360f, 0.3f, RotateMode.LocalAxisAdd);
                foreach (GridTopLeftElement item2 in g)
                {
                    if (item2 != null && item2.canvasGroup != null)
                    {
                        item2.canvasGroup.DOKill();
                        item2.canvasGroup.DOFade(1f, 0.3f);
                        item2.canvasGroup.interactable = true;
                    }
                }
            }

            isOpen = !isOpen;
        }

        private void DOGridSpacing(float f)
        {
            grid.spacing = Vector2.up * f;
        }
    }
}
