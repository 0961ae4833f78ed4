/*
 * Switches between showing a photo and showing 3D models: ChangePhotoAndHide3dRenderer disables
 * each listed renderer, activates the canvas and sets the RawImage texture, while HidePhoto
 * re-enables the renderers and deactivates the canvas, so calling them in turn toggles the two
 * views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.Internal
{
    public class CanvasPhotoPlayer : MonoBehaviour
    {
        [SerializeField]
        GameObject canvas;
        [SerializeField]
        RawImage imagePhoto;
        [SerializeField]
        List<Renderer> _renderersToHide;

        public void ChangePhotoAndHide3dRenderer(Texture texturePhoto)
        {
            foreach (Renderer r in _renderersToHide)
            {
                r.enabled = false;
            }

            canvas.gameObject.SetActive(true);
            imagePhoto.texture = texturePhoto;
        }

        public void HidePhoto()
        {
            foreach (Renderer r in _renderersToHide)
            {
                r.enabled = true;
            }

            canvas.gameObject.SetActive(false);
        }

    }
}
