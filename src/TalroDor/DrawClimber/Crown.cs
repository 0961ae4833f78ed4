/*
 * Crown marker that sits over whichever of two racers is furthest along the x axis. Init stores
 * the player and opponent, and the crown destroys itself if there is no opponent. StartCrown waits
 * one check interval, picks the leader and grows the crown in, which sets isStarted. ONUpdate must
 * then be called repeatedly: it re-ranks the racers every interval, eases the crown toward the
 * leader and reports ranking changes through a game event. LevelCompleted and OnGameOver lock the
 * crown onto the winner.
 */
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class Crown : AAMonoBehaviour
    {
        private bool rankingChanged = false;
        /// <summary>
        /// Raised with 1 when the player moves into the lead and 2 when the opponent does.
        /// </summary>
        [SerializeField] private AAGameEventInt OnPlayerRankingInRaceChanged;
        /// <summary>
        /// Starts true, so the first check that finds the opponent ahead counts as a ranking
        /// change.
        /// </summary>
        private bool playerIsFirst = true;

        [SerializeField] private Transform myModel;
        private PlayerBase player;
        private PlayerBase opponent;
        private PlayerBase currentPlayer;
        private Vector3 Pos;
        public bool isStarted = false;
        public float lerp = 0.1f;
        public float checkPositionEveryNSeconds = 1.0f;
        private float timer = 0;

        [SerializeField] private GlobalBool faceTrackingEnabled;

        /// <summary>
        /// 0 while racing, 1 after LevelCompleted, -1 after OnGameOver; whichever of those is
        /// called first fixes the value.
        /// </summary>
        private int isSuccess = 0;

        private bool isInit = false;
        
        private void Awake()
        {
            // Hidden at zero scale until WaitBeforeShowingTheCrown tweens it up to 1.
            transform.localScale = Vector3.zero;
            isSuccess = 0;
        }

        public void Init(Transform player, Transform opponent)
        {
            // Later calls are ignored, so the racers are fixed by the first call.
            if (isInit)
                return;
            isInit = true;
            
            this.player = player.GetComponent<PlayerBase>();
            if (opponent)
                this.opponent = opponent.GetComponent<PlayerBase>();

            // Without an opponent the crown destroys its own GameObject and is never shown.
            if (opponent == null)
            {
                Destroy(gameObject);
                return;
            }
        }

        public void RaceIsStarted()
        {
            StartCrown();
        }

        public void StartCrown()
        {
            StartCoroutine(WaitBeforeShowingTheCrown());
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        IEnumerator WaitBeforeShowingTheCrown()
        {
            yield return new WaitForSeconds(checkPositionEveryNSeconds);

            // Ties on x go to the player.
            if (player.transform.position.x >= opponent.transform.position.x)
            {
                currentPlayer = player;
            }
            else
            {
                currentPlayer = opponent;
            }

            Pos = currentPlayer.transform.position;
            transform.DOScale(1f, 0.5f).SetEase(Ease.InBounce);
            isStarted = true;
            // Schedules the first ranking check in ONUpdate one interval after the crown appears.
            timer = Time.timeSinceLevelLoad + checkPositionEveryNSeconds;
        }

        public void ONUpdate(bool gameIsStarted)
        {
            if (!isStarted)
                return;

            // With the default 1 s interval, a check due at 6.0 s runs on the first call after 6.0
            // s. Once the result is fixed, this block runs on every call.
            if (timer < Time.timeSinceLevelLoad || isSuccess != 0)
            {
                if (player.transform.position.x >= opponent.transform.position.x)
                {
                    if (playerIsFirst == false)
                    {
                        rankingChanged = true;
                    }

                    playerIsFirst = true;
                    currentPlayer = player;
                }
                else if (player.transform.position.x < opponent.transform.position.x)
                {
                    if (playerIsFirst == true)
                    {
                        rankingChanged = true;
                    }

                    playerIsFirst = false;
                    currentPlayer = opponent;
                }

                //Override the behaviour if the race is already finished
                if (isSuccess > 0)
                {
                    currentPlayer = player;
                }
                else if (isSuccess < 0)
                {
                    currentPlayer = opponent;
                }

                //save time
                timer = Time.timeSinceLevelLoad + checkPositionEveryNSeconds;
            }

            // Moves a fraction lerp of the remaining gap on each call; with lerp 0.1 and a 2-unit
            // gap, the crown moves 0.2 and 1.8 units remain. Big skins raise the target by 0.5.
            Pos = Vector3.Lerp(Pos,
                currentPlayer.transform.position +
                (currentPlayer.usingBigSkin ? 0.5f * Vector3.up : Vector3.zero), lerp);
            transform.position = Pos;
            
            // Only frames divisible by 30 report. The flag stays set until then, so a change can
            // be reported up to 29 frames late, with the ranking as it stands at that moment.
            if (Time.frameCount % 30 == 0 && isSuccess == 0 && rankingChanged)
            {
                if (playerIsFirst == true )
                {
                    OnPlayerRankingInRaceChanged.Raise(1);
                    rankingChanged = false ;
                }
                else
                {
                    OnPlayerRankingInRaceChanged.Raise(2);
                    rankingChanged = false ;
                }
            }
        }

        public void LevelCompleted(int currentLevel, bool perfect, int score)
        {
            if (isSuccess == 0)
            {
                isSuccess = 1;
            }
        }

        public void OnGameOver(string why = "")
        {
            if (isSuccess == 0)
            {
                isSuccess = -1;
            }
        }

        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
            {
                // Raises the crown model higher above its anchor when face tracking is on.
                if (faceTrackingEnabled.value)
                    myModel.localPosition = 0.8f * Vector3.up;
                else
                    myModel.localPosition = 0.5f * Vector3.up;
            }
        }
    }
}
