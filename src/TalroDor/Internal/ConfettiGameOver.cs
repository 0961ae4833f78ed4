/*
 * Throws two sets of UI images toward a left and a right target in one arc each, with random
 * colour, size, height and length, fading and shrinking them over the second half of each flight.
 * Every scene load or unload kills all tweens on those images, so none keep running against
 * objects a scene change may destroy. Each random property returns a fresh value on every read.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class ConfettiGameOver : MonoBehaviour
    {
        public List<Image> imagesLeft;

        public List<Image> imagesRight;

        public RectTransform leftTarget;

        public RectTransform rightTarget;

        /// <summary>
        /// A new random RGB on every read; alpha is always 1.
        /// </summary>
        public Color color
        {
            get
            {
                return new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
            }
        }

        public float duration
        {
            get
            {
                return UnityEngine.Random.Range(1f, 3f);
            }
        }

        public float delay
        {
            get
            {
                return UnityEngine.Random.Range(0f, 4f);
            }
        }

        private void Start()
        {
            // The handlers ignore the scene arguments, so both events lead to the same cleanup.
            SceneManager.sceneLoaded += HandleSceneLoaded;
            SceneManager.sceneUnloaded += HandleSceneUnloaded;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= HandleSceneLoaded;
            SceneManager.sceneUnloaded -= HandleSceneUnloaded;
        }

        private void HandleSceneLoaded(Scene arg0, LoadSceneMode mode)
        {
            OnSceneLoaded();
        }

        private void HandleSceneUnloaded(Scene arg0)
        {
            OnSceneLoaded();
        }

        private void OnSceneLoaded()
        {
            foreach (Image imageLeft in imagesLeft)
            {
                // Unity's overloaded null check also skips images already destroyed by the unload.
                if (imageLeft != null)
                {
                    imageLeft.DOKill();
                    imageLeft.rectTransform.DOKill();
                    imageLeft.transform.DOKill();
                }
            }
            foreach (Image imageRight in imagesRight)
            {
                if (imageRight != null)
                {
                    imageRight.DOKill();
                    imageRight.rectTransform.DOKill();
                    imageRight.transform.DOKill();
                }
            }
        }

        public float jumpMax = 1000f;

        public void DOAnim()
        {
            // Entries are used without a null check, so both lists must be fully assigned before
            // this runs.
            foreach (Image item in imagesLeft)
            {
                item.color = color;
                // Read once so jump, fade and scale share it: with 2 s the jump runs 2 s, and fade
                // and shrink run from 1 s to 2 s, ending with the landing.
                float itemDuration = duration;
                item.transform.localScale = UnityEngine.Random.Range(0.5f, 1f) * Vector3.one;
                // The target's world position is scaled from the origin, not around the target;
                // with jumpMax at 1000 the height lands between 800 and 1200.
                item.rectTransform.DOJump(leftTarget.position * UnityEngine.Random.Range(0.6f, 1.2f), jumpMax * UnityEngine.Random.Range(0.8f, 1.2f), 1, itemDuration);
                item.DOFade(0f, itemDuration / 2f).SetDelay(itemDuration / 2f);
                item.rectTransform.DOScale(0f, itemDuration / 2f).SetDelay(itemDuration / 2f);
            }
            foreach (Image item2 in imagesRight)
            {
                item2.color = color;
                float item2Duration = duration;
                item2.transform.localScale = UnityEngine.Random.Range(0.5f, 1f) * Vector3.one;
                item2.rectTransform.DOJump(rightTarget.position * UnityEngine.Random.Range(0.6f, 1.2f), jumpMax * UnityEngine.Random.Range(0.8f, 1.2f), 1, item2Duration);
                item2.DOFade(0f, item2Duration / 2f).SetDelay(item2Duration / 2f);
                item2.rectTransform.DOScale(0f, item2Duration / 2f).SetDelay(item2Duration / 2f);
            }
        }
    }
}
