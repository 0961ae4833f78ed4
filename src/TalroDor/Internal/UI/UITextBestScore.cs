/*
 * Best-score badge made of a label and a crown, kept only when displayTextScore is true and shown
 * only when the shared best score is above zero. Awake either destroys the badge or hides it.
 * Start and OnGameManagerStarted set visibility from bestScore. OnLevelCompleted writes the larger
 * of the stored best and the finished score into the label. OnGameStarted scales the badge away
 * when play begins and back when it ends.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings.UI;
using DG.Tweening;

namespace TalroDor.Internal.UI
{

    public class UITextBestScore : MonoBehaviour
    {
        [SerializeField] private GlobalInt             bestScore;
        [SerializeField] private CanvasGroup           canvasGroup;
        [SerializeField] private TextMeshProUGUI       textBestScore;
        [SerializeField] private Image                 imageCrown;
        [SerializeField] private GlobalBool             displayTextScore;
        private MenuManagerSettings settings => Settings.SOSingleton<MenuManagerSettings>.instance;

        public void Awake()
        {
            // With display off, tweens on this transform are killed and the whole object is
            // destroyed. Otherwise the badge starts invisible and never intercepts touches.
            if (!displayTextScore.Get())
            {
                transform.DOKill();
                Destroy(gameObject);
            }
            else
            {
                canvasGroup.blocksRaycasts = false;
                canvasGroup.interactable = false;
                canvasGroup.alpha = 0f;
                textBestScore.gameObject.SetActive(false);
                imageCrown.gameObject.SetActive(false);
            }
        }

        private void Start()
        {
            OnGameManagerStarted();
        }

        public void OnGameManagerStarted()
        {
            // For example, a best score of 0 keeps the badge hidden, while 25 shows "25" with the
            // crown.
            if (bestScore.Get() > 0)
            {
                canvasGroup.alpha = 1f;
                textBestScore.gameObject.SetActive(true);
                imageCrown.gameObject.SetActive(true);
                textBestScore.SetText(bestScore.Get().ToString());
            }
            else
            {
                canvasGroup.alpha = 0f;
                textBestScore.gameObject.SetActive(false);
                imageCrown.gameObject.SetActive(false);
            }
        }

        public void OnLevelCompleted(int level, bool isSuccess, int score)
        {
            // A successful level hides the badge through alpha only; the label is still updated
            // below.
            if (isSuccess)
            {
                canvasGroup.alpha = 0f;
            }

            // For example, a stored best of 40 and a score of 55 show "55", while a score of 30
            // shows "40". The bestScore asset itself is not written here.
            var newScore = System.Math.Max(bestScore.Get(), score);
            textBestScore.SetText(newScore.ToString());
            
        }

        public void OnGameStarted(bool isStarted)
        {
            print("best score on game started");
            if (isStarted)
            {
                // When play starts, SUtil.SetAndDoScaleX receives 1 then 0 over 0.3s; when play
                // stops, it receives 0 then 1 over 0.5s with an extra 1.2 argument.
                SUtil.SetAndDoScaleX(transform, 1f, 0f, .3f);
            }
            else
            {
                SUtil.SetAndDoScaleX(transform, 0f, 1f, .5f, 1.2f);
            }
        }
    }
}
