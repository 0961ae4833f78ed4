/*
 * Plays a looping tutorial where a hand traces a Bezier curve. ShowAnimation clears the line,
 * places the hand at its end and scales the hand in. It then grows the drawn length from 0 to the
 * full curve over 1s, moving the hand to the line's tip, and scales the hand down. After that it
 * starts itself again, until HideAnimation, disabling or destroying kills the tweens.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class TutoAnimation : MonoBehaviour
    {
        public SymmetryDrawing.BezierCurve bezierCurve;
        public Transform handParent;

        private Vector3[] positions;

        private float curveLength;
        private Tweener tween;

        private void Awake()
        {
            handParent.gameObject.SetActive(false);
            bezierCurve.gameObject.SetActive(false);
        }

        public void Init()
        {
            handParent.gameObject.SetActive(false);
            bezierCurve.gameObject.SetActive(false);

        }

        public void ShowAnimation()
        {
            handParent.gameObject.SetActive(true);
            bezierCurve.gameObject.SetActive(true);

            bezierCurve.UpdateLineRenderer(0f, 0f);
            handParent.localScale = Vector3.zero;
            // Indexing Count - 1 needs at least one point after the zero-length update.
            handParent.transform.localPosition = bezierCurve.lineRendererPoints[bezierCurve.lineRendererPoints.Count - 1];

            handParent.DOScale(0.75f, 0.15f).SetDelay(0.5f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                curveLength = 0;
                // curveLength is the tween's target. Each update redraws the line from 0 up to it
                // and keeps the hand at the last point.
                tween = DOTween.To(() => curveLength, x => curveLength = x, bezierCurve.curveLength, 1f).SetEase(Ease.Linear).OnUpdate
                (
                    () =>
                    {
                        bezierCurve.UpdateLineRenderer(0f, curveLength);
                        handParent.transform.localPosition = bezierCurve.lineRendererPoints[bezierCurve.lineRendererPoints.Count - 1];
                    }
                )
                .OnComplete(delegate
                {
                    handParent.DOScale(0.5f, 0.15f).SetDelay(0.5f).SetEase(Ease.InQuad).OnComplete(delegate
                    {
                        // The loop restarts from a completion callback, not from a nested call.
                        // With these values each cycle takes 0.5 + 0.15 + 1 + 0.5 + 0.15 = 2.3s.
                        ShowAnimation();
                    });
                });
            });
        }

        public void HideAnimation(Action callback = null)
        {
            // DOKill on the hand stops only its scale tweens, so the curve tween is killed
            // separately through its field.
            handParent.DOKill();
            tween?.Kill();
            tween = null;
            gameObject.SetActive(false);
            callback?.Invoke();
        }

        private void OnDisable()
        {
            // After this the loop stays stopped, and re-enabling does not restart it;
            // ShowAnimation must be called again.
            handParent.DOKill();
            tween?.Kill();
            tween = null;
        }

        private void OnDestroy()
        {
            handParent.DOKill();
            tween?.Kill();
            tween = null;
        }
    }
}
