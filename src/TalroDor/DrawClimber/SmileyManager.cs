/*
 * Shows a smiley that faces the camera in reaction to race events. Each event picks a random
 * sprite from the matching config list and plays a pop, a hold and a shrink. Awake deactivates it
 * when the smiley A/B flag is off. Update turns it toward the main camera every frame.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class SmileyManager : MonoBehaviour
    {
        public SmileyConfig Config;
        public SpriteRenderer SpriteRenderer;

        public Transform AnimatedTr;

        private Sequence _anim;

        private bool _playerReachedLine;
        Camera _mainCamera;

        void Awake()
        {
            // Starts at scale zero, so it is hidden until the first animation.
            AnimatedTr.localScale = Vector3.zero;


            _mainCamera = Camera.main;

            if (!ABTestHandler.instance.SmileyOpponent)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnRankChanged(int rank)
        {
            if (rank == 1)
            {
                OnPlayerGetFirst();
            }
            else if (rank == 2)
            {
                OnOpponentGetFirst();
            }
        }

        public void OnPlayerGetFirst()
        {
            // The int overload of Random.Range excludes the upper bound, so the index covers 0 to
            // Count - 1.
            int randomIndex = Random.Range(0, Config.PlayerGetFirstSmileys.Count);
            Sprite toDisplay = Config.PlayerGetFirstSmileys[randomIndex];
            ChangeSpriteAndAnimated(toDisplay);
        }

        public void OnOpponentGetFirst()
        {
            int randomIndex = Random.Range(0, Config.OpponentGetFirstSmileys.Count);
            Sprite toDisplay = Config.OpponentGetFirstSmileys[randomIndex];
            ChangeSpriteAndAnimated(toDisplay);
        }

        public void OnGameStarted()
        {
            int randomIndex = Random.Range(0, Config.GameStartedSmileys.Count);
            Sprite toDisplay = Config.GameStartedSmileys[randomIndex];
            ChangeSpriteAndAnimated(toDisplay);
        }

        /// <summary>
        /// Reacts only when the opponent finishes while the player has not finished; once the
        /// player finishes, later opponent finishes are ignored.
        /// </summary>
        public void OnFinished(bool isPlayer)
        {
            if (isPlayer)
            {
                _playerReachedLine = true;
            }
            else
            {
                if (!_playerReachedLine)
                {
                    OnOpponentGetFirst();
                }
            }
        }

        private void ChangeSpriteAndAnimated(Sprite s)
        {
            // Completes a running sequence, ending it at scale zero, before the new one starts
            // from zero.
            if (_anim != null && _anim.IsActive() == true)
            {
                _anim.Complete();
            }
            SpriteRenderer.sprite = s;
            AnimatedTr.localScale = Vector3.zero;

            _anim = DOTween.Sequence();
            // The sequence grows to 1.1 over 0.2 s, settles to 1 over 0.1 s, holds for 2 s and
            // shrinks to 0 over 0.2 s, 2.5 s in all.
            _anim.Append(AnimatedTr.DOScale(Vector3.one * 1.1f, 0.2f).SetEase(Ease.InBack));
            _anim.Append(AnimatedTr.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack));
            _anim.AppendInterval(2f);
            _anim.Append(AnimatedTr.DOScale(Vector3.zero, 0.2f));
        }

        void Update()
        {
            // Turns the forward axis toward the camera each frame, so the smiley faces the player.
            AnimatedTr.LookAt(_mainCamera.transform);
        }
    }

}
