/*
 * Shows a tutorial overlay. Awake destroys it when showTuto is false, and each enable shows the
 * next text and subscribes to EasyTouch. Show starts a pulsing background tween and a two-second
 * realtime wait, after which any touch fades it out over one second and deactivates it. In editor
 * play mode, a false showTutoInEditor suppresses it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

namespace TalroDor.Internal {


	public class UITutoContainer : UIElement {
		[SerializeField]
		TextMeshProUGUI text;
		[SerializeField]
		GlobalListString tutoTexts;
		[SerializeField]
		GlobalBool useButtonToStart;
		[SerializeField]
		GlobalBool showTuto;
		/// <summary>
		/// Advances on each SetText() call, so each enable shows the next entry of tutoTexts.
		/// </summary>
		int tutoIndex = 0;
		string _tutoText;


		public Image imageBack;

		/// <summary>
		/// Gates Hide: it is false for the first two seconds after Show, so early touches are
		/// ignored.
		/// </summary>
		bool canBeDisabled = false;
		[SerializeField]
		GlobalBool showTutoInEditor;
		bool touchEnabled = false;
		float scale;
		#region LOCALIZATION LINER
		string GetTutoText() {
			_tutoText = SUtil.Get(tutoTexts.Get(), tutoIndex);
			tutoIndex++;
			return _tutoText;
		}
		#endregion

		void Awake() {
			if (!showTuto.Get()) {
				Destroy(gameObject);
			}
		}

		public void SetText() {
			text.SetText(GetTutoText());
		}

		public void SetText(string s) {
			text.SetText(s);
		}

		/// <summary>
		/// Sets canBeDisabled first because Hide returns early otherwise; it kills the tweens and
		/// the delay coroutine before fading.
		/// </summary>
		public void ForceHideTuto() {
			canBeDisabled = true;
			canvasGroup.DOKill();
			imageBack.rectTransform.DOKill();
			StopAllCoroutines();
			Hide();
		}

		public void OnClickedStart() {
			if (!useButtonToStart.Get())return;
			if(Application.isPlaying && Application.isEditor && !showTutoInEditor.Get()) {
				return;
			}
			gameObject.SetActive(true);
			Show();
		}

		public void GameHasStarted(bool isStarted) {
			canvasGroup.DOKill();
			canvasGroup.alpha = 1;
		}

		void OnEnable(){
			SetText();
			if(Application.isPlaying && Application.isEditor && !showTutoInEditor.Get()) {
				DisableTouch();
				gameObject.SetActive(false);
				return;
			}
			EnableTouch();
		}

		/// <summary>
		/// touchEnabled guards against double subscription; one handler serves down, start and up.
		/// </summary>
		void EnableTouch() {
			if (touchEnabled) return;
			touchEnabled = true;
			EasyTouch.On_TouchDown += On_TouchDown;
			EasyTouch.On_TouchStart += On_TouchDown;
			EasyTouch.On_TouchUp += On_TouchDown;
		}

		void DisableTouch() {
			if (!touchEnabled) return;
			touchEnabled = false;
			EasyTouch.On_TouchDown -= On_TouchDown;
			EasyTouch.On_TouchStart -= On_TouchDown;
			EasyTouch.On_TouchUp -= On_TouchDown;
		}

		void OnDisable() {
			DisableTouch();
		}

		public override void Show() {
			if(Application.isPlaying && Application.isEditor && !showTutoInEditor.Get()) {
				DisableTouch();
				gameObject.SetActive(false);
				return;
			}
			EnableTouch();
			gameObject.SetActive(true);
			canBeDisabled = false;
			
			StopAllCoroutines();
			StartCoroutine(COShow());


			imageBack.rectTransform.DOKill();
			// Resetting the scale before a relative tween keeps repeated Show calls from shrinking
			// the image further each time.
			imageBack.rectTransform.localScale = Vector3.one;

			
				
			// Shrinks the image by 0.015 relative to its current scale over 0.5 s, yoyoing forever
			// until killed.
			imageBack.rectTransform.DOScale(-0.015f, 0.5f).SetRelative().SetEase(Ease.InBack).SetLoops(-1, LoopType.Yoyo);
			canvasGroup.DOKill();
			canvasGroup.alpha = 1;
		}

		IEnumerator COShow() {
			canvasGroup.alpha = 1;
			// A realtime wait still elapses when timeScale is 0.
			yield return new WaitForSecondsRealtime(2);
			canvasGroup.alpha = 1;
			EnableTouch();
			canBeDisabled = true;
		}

		void On_TouchDown(Gesture gesture) {
			
			if (canBeDisabled) {
				Hide();
			}
		}

		public void ForceHide() {
		}

		public override void Hide() {
			if (!canBeDisabled) return;
			DisableTouch();
			canvasGroup.DOKill();
			// Kills any running fade first so an older OnComplete cannot fire, then deactivates
			// only after the fade ends.
			canvasGroup.DOFade(0, 1f).OnComplete(() => {
				HideCallback();
			});
		}

		void HideCallback() {
			imageBack.rectTransform.DOKill();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Deactivates at once, skipping the fade and the canBeDisabled gate.
		/// </summary>
		public void OnLevelCompleted(int level, bool isSuccess, int score) {
			canvasGroup.DOKill();
			imageBack.rectTransform.DOKill();
			gameObject.SetActive(false);
		}


	}
}
