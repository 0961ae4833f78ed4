/*
 * Animates the rank progress bar from the previous cumulative score to the current one over 2 s.
 * Each tween step rebuilds the rank from scratch and updates the rank label, the fill image and
 * the "rest / next" text. It pulses the label when the rank changes. On completion it stores the
 * final rank in SUtil.currentRanking and invokes the callback. OnClickedStart fades the panel out
 * and then deactivates it.
 */
using PJ_EasySurvey;
using TMPro;
using UnityEngine;
using __START__;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;
namespace TalroDor {
namespace Internal {
	public class Progression : MonoBehaviour
	{
		public CanvasGroup canvasGroupParent;
		public TextMeshProUGUI textRanking, textRankingProgression;
		public Image fillImage;
		public int cumulatedScore;
		public int rank;
		public float rest;
		public float nextRank;
		public List<float> targets;
		public bool IsEnabled { get { return canvasGroupParent.gameObject.activeInHierarchy; } set { canvasGroupParent.gameObject.SetActive(value); } }

		public int target = 1000;
		public int targetProgression = 200;
		/// <summary>
		/// Points needed inside rank r: rank 1 needs target, and each later rank needs
		/// targetProgression more. With the defaults that gives 1000, 1200, 1400, and so on. Ranks
		/// of 0 or below need 0.
		/// </summary>
		int GetRealTargetForRanking(int r) { if (r <= 0) return 0; return target + (r - 1) * targetProgression; }
		[ContextMenu("DOFILL")]
		public void DOFill(UnityAction callback)
		{
			cumulatedScore = 0;
			rank = 0;
			rest = 0;
			nextRank = 0;
			targets = new List<float>();
			int currentRanking = SUtil.currentRanking;
			DOVirtual.Float(SUtil.cumulatedScore_previous, SUtil.cumulatedScore, 2, (float cumulatedScore) =>
			{
				int tryThisRank = 1;
				rest = cumulatedScore;

				// Subtracts each finished rank's requirement until the remainder fits. For
				// example, a score of 2300 keeps 2300 at rank 1, drops to 1300 at rank 2, then to
				// 100 at rank 3, so the result is rank 3 with "100 / 1400".
				while (true)
				{
					targets.Add(GetRealTargetForRanking(tryThisRank));
					rest -= GetRealTargetForRanking(tryThisRank - 1);
					if (rest < GetRealTargetForRanking(tryThisRank))
					{
						rank = tryThisRank;
						break;
					}
					tryThisRank++;
				}
				textRanking.SetText("Rank " + rank);
				// currentRanking is a local captured by the lambda, so the pulse plays once per
				// rank change rather than on every step.
				if (currentRanking != rank)
				{
					textRanking.transform.DOKill(false);
					textRanking.transform.localScale = Vector3.one;
					textRanking.transform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo);
					currentRanking = rank;
				}

				nextRank = GetRealTargetForRanking(rank);
				// Rank is at least 1, so nextRank is never below target.
				float progression = rest / nextRank;
				fillImage.fillAmount = progression;
				textRankingProgression.SetText(((int)rest).ToString() + " / " + nextRank);
			}).SetEase(Ease.InQuad)
			.OnComplete(() =>
			{
				SUtil.currentRanking = rank;
				callback.Invoke();
			});
		}

		public void OnClickedStart()
		{
			canvasGroupParent.DOFade(0, 1).OnComplete(() =>
			{
				gameObject.SetActive(false);
			});
		}
	}
}
}
