/*
 * Drives a collapsible top-left button menu laid out by a GridLayoutGroup. OnClicked toggles it by
 * tweening the grid's vertical spacing between closeValue and openValue, spinning the gear image
 * and fading the CanvasGroups. ForceClose snaps the menu shut without tweens and runs on Start and
 * on both game callbacks. Child canvases get descending sorting orders that start from the
 * transform's child count, lifted by 30000 while the menu is open so the buttons draw above
 * lower-ordered canvases.
 */
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.Editor;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TalroDor;
using Dalmevan.Sauce.Internal;


namespace TalroDor.Internal.UI
{
    public class GridTopLeftSetCanvasOrder : MonoBehaviour
    {
        public QuadaNoSettings settings;
        public GameObject noAds;
        public GameObject restoreNoAds;
        public GridLayoutGroup grid;
        public bool isOpen;

        /// <summary>
        /// Vertical spacing targets; the negative closed value makes the grid cells overlap.
        /// </summary>
        public float openValue = 8.54f;
        public float closeValue = -50.6f;

        [SerializeField]
        List<CanvasGroup> canvaGroups;
        public Image imageEngrenage;

        [SerializeField]
        Canvas[] canvases;

        Tweener floatTweener;

        void HideIfDalmevanTesting()
        {
        }

        public void OnGameManagerStarted()
        {
            grid.gameObject.SetActive(true);
            ForceClose();
        }

        /// <summary>
        /// Only a true argument acts; false leaves the menu as it is.
        /// </summary>
        public void OnGameHasStarted(bool isStarted)
        {
			if (isStarted)
            {
                ForceClose();
                grid.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only hides the two ad buttons; nothing here shows them again.
        /// </summary>
        public void UpdateNoAdsButtonVisibility()
        {
            if (DalmevanSauce.IsPremium())
            {
                noAds.SetActive(false);
                restoreNoAds.SetActive(false);
            }
        }

        void Start()
        {
            if (DalmevanSauce.IsPremium())
            {
                noAds.SetActive(false);
                restoreNoAds.SetActive(false);
            }

            grid.gameObject.SetActive(true);
            InitLeaderboard();

            ForceClose();
        }

        void InitLeaderboard()
        {
            StartCoroutine(COInitLeaderboard());
        }

        IEnumerator COInitLeaderboard()
        {
            // Init runs synchronously on the coroutine's first step, before StartCoroutine
            // returns.
            LeaderboardManager.Init();
            yield break;
        }

        void ForceClose()
        {
            HideIfDalmevanTesting();

			// Orders descend, e.g. four children and three canvases give 4, 3 and 2.
			int tempInt = transform.childCount;

			for (int i = 0; i < canvases.Length; i++)
			{
				if (canvases != null && canvases.Length >= i)
                {
					if (canvases[i] != null)
					{
						canvases[i].sortingOrder = tempInt;
					}
				}

				tempInt--;
                grid.spacing = Vector2.up * closeValue;
                isOpen = false;
			}

			foreach (CanvasGroup temp in canvaGroups)
			{
				if (temp != null)
				{
					// Closed groups become invisible and non-interactable; their blocksRaycasts
					// setting is left unchanged.
					temp.alpha = 0f;
					temp.interactable = false;
				}

                grid.spacing = Vector2.up * closeValue;
                isOpen = false;
			}
        }


        public void OnClicked()
        {
            print("GRID TOP LEFT ===> ON CLICKED");
            if (isOpen)
            {
                // Tweens start from the current spacing, so a click during a running tween
                // continues from where it is.
                floatTweener = DG.Tweening.DOVirtual.Float(grid.spacing.y, closeValue, 0.2f, DOGridSpacing);
                imageEngrenage.DOKill();
                imageEngrenage.rectTransform.DOLocalRotate(-Vector3.forward * 360f, 0.3f,RotateMode.FastBeyond360);

                foreach (CanvasGroup temp in canvaGroups)
                {
                    if (temp != null)
                    {
                        temp.DOKill();
                        temp.DOFade(0f, 0.3f);
                        temp.interactable = false;
                    }
                }

				int tempInt = transform.childCount;


				// Every canvas briefly gets the child count here; the call below then rewrites
				// them in descending order.
				for (int i = 0; i < canvases.Length; i++)
				{
					if (canvases != null && canvases.Length >= i)
					{
						if (canvases[i] != null)
						{
							canvases[i].sortingOrder = tempInt;
						}
                    }
                }

                SetButtonCanvasSortingOrders(0);
            }

            else
            {
                floatTweener = DG.Tweening.DOVirtual.Float(grid.spacing.y, openValue, 0.2f, DOGridSpacing);
                imageEngrenage.DOKill();
                imageEngrenage.rectTransform.DOLocalRotate( Vector3.forward * 360f, 0.3f, RotateMode.FastBeyond360);

                foreach (CanvasGroup temp in canvaGroups)
                {
                    if (temp != null)
                    {
                        temp.DOKill();
                        temp.DOFade(1f, 0.3f);
                        temp.interactable = true;
                    }
                }

                // Open offset, e.g. four children give 30004, 30003 and so on.
                SetButtonCanvasSortingOrders(30000);
            }
            // Flipped after the tweens start, so isOpen holds the state being animated toward.
            isOpen = !isOpen;
        }


        void SetButtonCanvasSortingOrders(int toAdd)
        {
			int tempInt = transform.childCount;

			for (int i = 0; i < canvases.Length; i++)
			{
				if (canvases != null && canvases.Length >= i)
                {
                    if (canvases[i] != null)
                    {
                        canvases[i].sortingOrder = tempInt + toAdd;
                    }
                }

				tempInt--;
			}
        }


        void DOGridSpacing( float f)
        {
            // Tween update callback; the horizontal spacing is always set to 0.
            grid.spacing = Vector2.up * f;
        }
    }

}
