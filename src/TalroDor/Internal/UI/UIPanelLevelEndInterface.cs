/*
 * Base for the success and game-over end panels. It hides its container on Start and in Setup and
 * routes OnLevelCompleted to OnSuccess or OnGameOver by its boolean. DoAnimPanel is the shared
 * show animation. Subclasses override Setup, OnSuccess and OnGameOver and call DoAnimPanel when
 * ready.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;

namespace TalroDor.Internal.UI
{
    public class UIPanelLevelEndInterface : UIPanelInterface
    {
        public UIButtonNextLevel buttonNextLevel;
        public UIBandeauSuccessGameOver uiBandeau;
        public GameObject panelParent;

        /// <summary>
        /// Static, so all end panels share it and it survives scene changes. OnSuccess increments
        /// it, and UIPanelSuccess reads its parity.
        /// </summary>
        public static int gameWinTime = 0;
        #region MonoBehaviour
        public virtual void Awake() { }
        public virtual void Start()
        {
            if (Application.isPlaying)
            {
                container.Hide();
            }
        }
        #endregion
        #region Setup for Success/GameOver
        public virtual void Setup()
        {
            if (Application.isPlaying)
            {
                buttonNextLevel.Hide();
                container.Hide();
            }
        }

        /// <summary>
        /// Only the boolean is read; i and j are ignored.
        /// </summary>
        public void OnLevelCompleted(int i, bool b, int j)
        {
            if(b)
            {
                OnSuccess();
            }
            else
            {
                OnGameOver();
            }
        }

        public virtual void OnSuccess()
        {
            Debug.Log("=======================   OnSuccess ");

            gameWinTime++;
        }

        public virtual void OnGameOver()
        {
            Debug.Log("=======================   OnGameOver ");
        }

        /// <summary>
        /// Scales panelParent from 0 to its current X scale over 1 s with an elastic ease. After
        /// 0.15 s, the bandeau text slides in from 2000 units left and the reflect images from 2000
        /// units right, and exact positions are restored on completion. The next-level button is
        /// shown at once, not after the tweens.
        /// </summary>
        public virtual void DoAnimPanel()
        {
            container.Show();
            var scale = panelParent.transform.localScale.x;
            panelParent.transform.localScale = Vector3.zero;
            panelParent.transform.DOScale(scale, 1).SetEase(Ease.OutElastic).OnComplete(() => { panelParent.transform.localScale = scale * Vector3.one; });

            var pos1 = uiBandeau.text.transform.localPosition;
            uiBandeau.text.transform.localPosition += -2000 * Vector3.right;
            uiBandeau.text.transform.DOLocalMoveX(2000, 1).SetRelative().SetEase(Ease.OutBack).SetDelay(.075f * 2).OnComplete(() => { uiBandeau.text.transform.localPosition = pos1; });

            var pos2 = uiBandeau.reflectImagesParent.transform.localPosition;
            uiBandeau.reflectImagesParent.transform.localPosition += 2000 * Vector3.right;
            uiBandeau.reflectImagesParent.transform.DOLocalMoveX(-2000, 1).SetRelative().SetEase(Ease.OutBack).SetDelay(.075f * 2).OnComplete(() => { uiBandeau.reflectImagesParent.transform.localPosition = pos2; });

            buttonNextLevel.Show();
        }
        #endregion
    }
}
