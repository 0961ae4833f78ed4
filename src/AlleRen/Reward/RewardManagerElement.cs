/*
 * Base for reward panels that open with a horizontal stretch and close with a squash and a fade.
 * OPEN blocks game touches and disables the left button grid. CLOSE re-enables touches only when
 * its own tween finishes. Both methods are virtual, and ShopManager builds its open path on OPEN.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace AlleRen.Reward
{
    public class RewardManagerElement : MonoBehaviour
    {
        public CanvasGroup gridRewardButtonLeft;
        public CanvasGroup canvasGroup;
        public RectTransform recttransformToAnimate;
        public GameObject toActivateDesactivate;

        public virtual void OPEN(float duration = 0.15f)
        {
            GlobalVariables.blockTouchInGame = true;

            SloMoUtils.Disable(gridRewardButtonLeft);

            toActivateDesactivate.gameObject.SetActive(true);
            SloMoUtils.Disable(canvasGroup);
            

            recttransformToAnimate.localScale = Vector3.one;
            // Running tweens are killed first so that a pending CLOSE completion cannot deactivate
            // the panel and unblock touches after it has reopened.
            canvasGroup.DOKill();
            canvasGroup.DOFade(1, 0.3f);

            recttransformToAnimate.DOKill();
            recttransformToAnimate.localScale = new Vector3(0f, 1f, 1f);

            recttransformToAnimate.DOScaleX(1f, duration).OnStart(() => { }).OnComplete(() =>
              {
                  GlobalVariables.blockTouchInGame = true;

                  canvasGroup.DOKill();
                  // Turning the object off and on again makes Unity rerun OnDisable and OnEnable
                  // on it and its children once the panel is fully open.
                  toActivateDesactivate.gameObject.SetActive(false);
                  toActivateDesactivate.gameObject.SetActive(true);
                  SloMoUtils.Enable(canvasGroup);

                  recttransformToAnimate.DOKill();
                  recttransformToAnimate.localScale = Vector3.one;
              });
        }

        public virtual void CLOSE()
        {
            // After a successful level the left grid stays disabled.
            if (!GlobalVariables.onSuccess)
            {
                SloMoUtils.Enable(gridRewardButtonLeft);
            }

            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;

            recttransformToAnimate.DOKill();
            canvasGroup.DOKill();
            canvasGroup.DOFade(0, 0.3f);
            // The panel shrinks to 0.01 rather than 0 in 0.15 seconds, while the fade runs for 0.3
            // seconds.
            recttransformToAnimate.DOScaleX(0.01f, 0.15f).OnComplete(() =>
              {
                  GlobalVariables.blockTouchInGame = false;

                  SloMoUtils.Disable(canvasGroup);
                  toActivateDesactivate.SetActive(false);

                  
              });

        }

    }
}
