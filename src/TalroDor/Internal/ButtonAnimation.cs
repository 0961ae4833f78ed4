/*
 * Gives a Button a press effect: each click fires a light haptic and bounces the transform to 85%
 * scale and back, blocking input until the bounce ends. The click listener is attached in OnEnable
 * and Start and detached in OnDisable and OnDestroy.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalroDor.Internal
{
	public class ButtonAnimation : MonoBehaviour
	{
		public Vector3 defaultLocalScale;
		Button button;
		Tweener twenner;

		void Awake()
		{
			defaultLocalScale = transform.localScale;
			button = GetComponent<Button>();
		}

		void Start()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			// OnEnable has already added OnClicked before Start runs, so removing it first leaves
			// one listener instead of two.
			button.onClick.RemoveListener(OnClicked);
			button.onClick.AddListener(OnClicked);
		}

		void OnDisable()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			button.onClick.RemoveListener(OnClicked);
		}


		void OnDestroy()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			button.onClick.RemoveListener(OnClicked);
		}

		void OnEnable()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			button.onClick.AddListener(OnClicked);

			if (twenner != null)
			{
				transform.DOKill(true);
			}
		}

		void OnUpdateWorldBuilder(int level)
		{
		}

		void OnGameStart()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			if (button == null)
			{
				return;
			}

			button.interactable = false;
		}

		void OnGameOver()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			if (button == null)
			{
				return;
			}

			button.interactable = true;
		}

		void SetInterectable()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			if (button != null)
			{
				button.interactable = true;
				if (button.image != null)
				{
					button.image.raycastTarget = true;
				}
			}
		}

		void SetNonInterectable()
		{
			if (button == null)
			{
				button = GetComponent<Button>();
			}

			if (button != null)
			{
				button.interactable = false;
				if (button.image != null)
				{
					button.image.raycastTarget = false;
				}
			}
		}

		void OnClicked()
		{
			MMVibrationManager.Haptic(HapticTypes.LightImpact);
			

			if (twenner != null)
			{
				// Kills a running bounce so a new one starts from the current scale.
				transform.DOKill();
			}


			// Two yoyo loops of 0.1 s take 0.2 s in all: shrink to 0.85 × defaultLocalScale, then
			// grow back. SetUpdate(true) ignores timeScale, and completion restores the exact
			// scale and the button's input.
			twenner = transform
				.DOScale(defaultLocalScale * 0.85f, .1f)
				.SetUpdate(true)
				.SetLoops(2, LoopType.Yoyo)

				.OnStart(() => { SetNonInterectable(); })
				.OnUpdate(() => { return; })
				.OnComplete(
					() =>
					{
						SetInterectable();
						transform.localScale = defaultLocalScale;
						twenner = null;
					});
		}
	}
}
