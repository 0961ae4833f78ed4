/*
 * Pooled floating score text. INIT sets the string, places the text, and starts a rise-and-fade
 * tween that returns the object to the pool when the fade ends. OnDisable kills those tweens and
 * resets alpha to 1, so a reused instance does not carry over the old animation.
 */
using DG.Tweening;
using TalroDor.Internal;
using UnityEngine.UI;
using TMPro;
using UnityEngine;
namespace TalroDor {
namespace Internal {
	public class ITextScoreInGame : PooledPrefabMonobehavior {
		public TMP_Text text;
		public bool isUI = false;
		public Color colorScore;
		public Color colorPerfectText;
		public void SetColorScore()
		{
			text.color = colorScore;
		}
		public void SetColorPerfectText()
		{
			text.color = colorPerfectText;
		}
		public ITextScoreInGame INIT(string s, Vector3 position)
		{
			text.SetText(s);
			// Places the text 1.2 units below the given position and shifts it sideways by (r -
			// 50) * 0.003. For example, r = 80 shifts it 0.09 to the right.
			text.transform.position = position - Vector3.up * 1.2f + (AARandom.GetRandom100("TextScoreInGameUI") - 50f) * 0.003f * Vector3.right;
			text.rectTransform.localScale = Vector3.one;
			text.alpha = 0.7f;
			DOEnable();
			return this;
		}
		void DOEnable()
		{
			if (isUI is false)
			{
				transform.localScale = Vector3.zero;
				transform.DOScale(0.5f, 0.15f);
				transform.DOMoveY(1.1f, 0.3f).SetRelative();
				// The fade waits 1.35 s and lasts 0.15 s, so the world-space text returns to the
				// pool after 1.5 s.
				text.DOFade(0f, 0.15f).SetDelay(1.35f).OnComplete(() => ReturnToPool());
			}
			else
			{
				text.rectTransform.DOMoveY(1f, 0.4f).SetRelative();
				// The UI text returns after 0.4 s (0.25 s delay plus 0.15 s fade), which is when
				// its rise ends.
				text.DOFade(0f, 0.15f).SetDelay(0.25f).OnComplete(() => ReturnToPool());
			}
		}
		private void OnDisable()
		{
			{
				transform.DOKill(false);
				text.rectTransform.DOKill(false);
				text.DOKill(false);
				text.alpha = 1f;
			}
		}
	}
}
}
