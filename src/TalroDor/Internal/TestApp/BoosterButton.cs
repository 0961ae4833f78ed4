/*
 * Animates a start-of-run booster button. ShowButton pulses it, OnClick or HideButton shrinks it
 * away, and Deactivate destroys the whole canvas. OnClick also spawns a boost effect on the player
 * and keeps it so HideFX can despawn it later. Each new tween is preceded by a DOKill on
 * objectToHide so running tweens do not fight it.
 */
using UnityEngine;
using TalroDor.DrawClimber;
using DG.Tweening;

namespace TalroDor.Internal.TestApp
{
    public class BoosterButton : MonoBehaviour
    {
        public Canvas canvas;
        public RectTransform objectToHide;

        [HideInInspector]
        public bool hasStarted = false;

        TimedFXPoolObject boosterAtStartFX;

        public void ShowButton()
        {
            hasStarted = false;

            objectToHide.gameObject.SetActive(true);
            objectToHide.localScale = Vector3.one;
            
            objectToHide.DOKill();
            // Endless yoyo between scale 1 and 1.25, 0.25 s each way, until a DOKill stops it.
            objectToHide.DOScale(1.25f, 0.25f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
            
        }

        public void OnClick(Player player)
        {
            hasStarted = true;
            objectToHide.DOKill();

            // Shrinks to zero over 0.25 s, then turns the object off rather than destroying it, so
            // ShowButton can bring it back.
            objectToHide.DOScale(0f, 0.25f).SetEase(Ease.InQuad).OnComplete( () => {
                    objectToHide.DOKill();
                    objectToHide.gameObject.SetActive(false);
            });

            boosterAtStartFX = AAPoolManager.instance.SpawnBoostFX(player.transform, player.transform.position);
        }

        public void HideButton(bool fast = false, bool desactivate = true)
        {
            // fast skips the shrink tween. desactivate also destroys the canvas GameObject through
            // Deactivate, after the shrink when not fast.
            if (fast)
            {
                objectToHide.DOKill();
                objectToHide.gameObject.SetActive(false);
                
                if (desactivate)
                {
                    Deactivate();
                }
            }
            else
            {
                 objectToHide.DOKill();

                objectToHide.DOScale(0f, 0.25f).SetEase(Ease.InQuad).OnComplete( () => {
                        objectToHide.DOKill();
                        objectToHide.gameObject.SetActive(false);
                        if (desactivate)
                        {
                            Deactivate();
                        }
                });
            }
        }

        public void HideFX()
        {
            if (boosterAtStartFX != null)
            {
                boosterAtStartFX.DespawnAll();
            }
        }

        public void Deactivate()
        {
            Destroy(canvas.gameObject);
        }

        void OnDestroy()
        {
            // Kills tweens on objectToHide so the endless pulse or a pending OnComplete stops when
            // this component goes away.
            objectToHide.DOKill();
        }

        void OnDisable()
        {
            objectToHide.DOKill();
        }
    }
}
