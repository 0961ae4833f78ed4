/*
 * Runs the podium ending. The trigger latches the first player, Update then drives it toward the
 * trophy with its x speed bounded, and OnPlayerReachEndLine shows the first-place or second-place
 * props. A collision with the trophy stops the player, and a first finisher is placed on FinalPos,
 * where a looping dance and, for the local player, an orbiting camera start, followed by the win
 * event. The two looping tweens are kept in fields so OnDestroy can kill them.
 */
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace TalroDor.DrawClimber
{
    public class EndGamePodium : MonoBehaviour
    {
        public Transform MainCamPos;
        public AAGameEvent onWinAnimationDone;
        /// <summary>
        /// Animator trigger fired on the trophy when a first finisher touches it.
        /// </summary>
        public const string TROPHY_TRIGGER = "Collect";
        public Animator Trophy;
        public List<GameObject> FirstElements;
        public List<GameObject> SecondElements;
        public List<GameObject> OnTouchFX;

        public Transform Stair1Pos;
        public Transform Stair2Pos;
        public Transform FinalPos;
        
        private const float PLAYER_DANCE_ROTATION_MAX = 25;
        private const float PLAYER_DANCE_JUMP_HEIGHT = 0.5f;
        private const float PLAYER_DANCE_STEP_DURATION = 0.3f;
        private const float DANCE_CAMERA_DISTANCE_FACTOR = 1.5f;
        /// <summary>
        /// Seconds for the camera to go once around the four orbit points.
        /// </summary>
        private const float DANCE_CAMERA_TURN_DURATION = 10;
        private const float DANCE_CAMERA_INITIAL_REPOSITION_DURATION = 1.5f;
        private const float DELAY_TO_SHOW_UI = 1f;
        /// <summary>
        /// Update keeps a first finisher's x velocity at or above this, and caps any latched
        /// racer's at MAX_X_VELOCITY.
        /// </summary>
        private const float MIN_X_VELOCITY = 1.5f;
        private const float MAX_X_VELOCITY = 3;
        
        private bool _playerArrived;
        private bool _reachedTrophy;
        private PlayerBase _player;

        private Sequence _happySequenceDance;
        /// <summary>
        /// Holds the delayed call at first, then the orbit tween that replaces it, so OnDestroy
        /// kills whichever is live.
        /// </summary>
        private Tween _happySequenceCamera;
        private void Awake()
        {
            foreach (var go in FirstElements)
            {
                go.SetActive(false);
            }
            
            foreach (var go in SecondElements)
            {
                go.SetActive(false);
            }
            
            foreach (var go in OnTouchFX)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// One loop takes four steps of 0.3 s = 1.2 s: up 0.5 with a +25 tilt, down and level with
        /// a haptic at 0.3 s, up with a -25 tilt, down and level with a haptic at 0.9 s. Moves are
        /// absolute Y around FinalPos, so the dance stays anchored there.
        /// </summary>
        void DoLoopHappySequence()
        {
            _happySequenceDance = DOTween.Sequence();
            _happySequenceDance.Insert(0, _player.transform.DOMoveY(FinalPos.position.y + PLAYER_DANCE_JUMP_HEIGHT, PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.OutBack));
            _happySequenceDance.Insert(PLAYER_DANCE_STEP_DURATION, _player.transform.DOMoveY(FinalPos.position.y, PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.InBack));
            _happySequenceDance.InsertCallback(PLAYER_DANCE_STEP_DURATION, ()=>HapticHelper.LightImpact());

            _happySequenceDance.Insert(PLAYER_DANCE_STEP_DURATION*2, _player.transform.DOMoveY(FinalPos.position.y + PLAYER_DANCE_JUMP_HEIGHT, PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.OutBack));
            _happySequenceDance.Insert(PLAYER_DANCE_STEP_DURATION*3, _player.transform.DOMoveY(FinalPos.position.y, PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.InBack));
            _happySequenceDance.InsertCallback(PLAYER_DANCE_STEP_DURATION*3, ()=>HapticHelper.LightImpact());

            _happySequenceDance.Insert(0, _player.transform.DOLocalRotate(new Vector3(PLAYER_DANCE_ROTATION_MAX, 0, 0), PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.OutBack));
            _happySequenceDance.Insert(PLAYER_DANCE_STEP_DURATION, _player.transform.DOLocalRotate(new Vector3(0, 0, 0) , PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.InBack));
            _happySequenceDance.Insert(PLAYER_DANCE_STEP_DURATION*2, _player.transform.DOLocalRotate(new Vector3(-25, 0, 0) , PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.OutBack));
            _happySequenceDance.Insert(PLAYER_DANCE_STEP_DURATION*3, _player.transform.DOLocalRotate(new Vector3(0, 0, 0) , PLAYER_DANCE_STEP_DURATION)
                .SetEase(Ease.InBack));
            _happySequenceDance.SetLoops(-1);
            Vector3 initialCamPos = GameManager.instance.smoothLookAt.transform.position;
            Vector3 elementCenter = _player.transform.position;

            // The camera's offset from the player is scaled by 1.5 and the start point is pushed
            // back along it; the other three points rotate that offset by 90, 180 and 270 degrees
            // about Y, all at the start height. Example: camera (0, 2, -4), player at origin gives
            // offset (0, -2, 4) scaled to (0, -3, 6), so the points are (0, 3, -6), (6, 3, 0), (0,
            // 3, 6), (-6, 3, 0).
            Vector3 initialPositionToCenter = (elementCenter - initialCamPos);
           
            Vector3 toMultiplePosition = initialPositionToCenter * DANCE_CAMERA_DISTANCE_FACTOR;
            initialCamPos = elementCenter - toMultiplePosition;

            Vector3 camPos2 = elementCenter + new Vector3(toMultiplePosition.z, 0, -toMultiplePosition.x);
            camPos2.y = initialCamPos.y;

            Vector3 camPos3 = elementCenter + toMultiplePosition;
            camPos3.y = initialCamPos.y;

            Vector3 camPos4 = elementCenter + new Vector3(-toMultiplePosition.z, 0, +toMultiplePosition.x);
            camPos4.y = initialCamPos.y;
            
            if(_player.GetIsPlayer())
            {

                GameManager.instance.ConfigureNewSmoothLookAt(FinalPos, 5,
                initialCamPos, DANCE_CAMERA_INITIAL_REPOSITION_DURATION, new Vector3(0,0,1));
                
                // The orbit begins only after the same 1.5 s given to ConfigureNewSmoothLookAt as
                // the reposition time, and loops forever along straight segments.
                _happySequenceCamera = DOVirtual.DelayedCall(DANCE_CAMERA_INITIAL_REPOSITION_DURATION, () =>
                {
                    _happySequenceCamera = GameManager.instance.smoothLookAt.transform
                        .DOPath(new[] { camPos2, camPos3, camPos4, initialCamPos}, DANCE_CAMERA_TURN_DURATION, 
                            PathType.Linear, PathMode.Full3D,10)
                        .SetEase(Ease.Linear)
                        .SetLoops(-1);
                });  
            }
            

        }

        void OnPlayerReachedTrophy()
        {
            // Needs the trigger to have latched a player first, and runs only once; a collision
            // before the trigger does nothing.
            if (!_playerArrived || _reachedTrophy) return;
            
            // Every racer that touches the trophy is stopped and loses physics, but only a first
            // finisher gets the trophy animation, dance and effects.
            _player.ForceStopPlayer();
            _player.DisablePhysic();
            _reachedTrophy = true;
            
            if (_player.finishedFirst)
            {
                // The true argument makes the delay ignore time scale; the player snaps to
                // FinalPos in 0.2 s and the dance starts from there.
                DOVirtual.DelayedCall(0.1f, () =>
                {
                    _player.HandsUp();

                    _player.transform.DOMove(FinalPos.position, 0.2f)
                        .OnComplete(DoLoopHappySequence);
                }, true);
                
                Trophy.SetTrigger(TROPHY_TRIGGER);
                Trophy.transform.DOLocalMoveY(Trophy.transform.localPosition.y + 2, PLAYER_DANCE_STEP_DURATION);

                if(_player.GetIsPlayer())
                {
                    HapticHelper.MediumImpact();

                    GameManager.instance.smoothLookAt.GetComponent<Camera>().DOFieldOfView(105, 0.2f);
                    // The win event fires one second later, and only for the local player.
                    DOVirtual.DelayedCall(DELAY_TO_SHOW_UI, () =>
                    {
                        onWinAnimationDone.Invoke();
                    }, true);
                }
                
                foreach (var go in OnTouchFX)
                {
                    go.SetActive(true);
                }
            }
        }
        
        void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag(TagNames.PLAYER))
            {
                OnPlayerReachedTrophy();
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Only the first player-tagged body with a PlayerBase in its parents is latched.
            if (_playerArrived) return;

            if (other.CompareTag(TagNames.PLAYER))
            {
                PlayerBase player = other.gameObject.GetComponentInParent<PlayerBase>();
                if (player != null)
                {
                    _player = player;
                    _playerArrived = true;

                    // If the finishing line was already crossed the props are set up now;
                    // otherwise OnPlayerReachEndLine has to be called from outside later.
                    if (_player.hasEnteredFinishingLine)
                    {
                        OnPlayerReachEndLine(_player.GetIsPlayer());
                    }
                    
                }
            }
        }

        /// <summary>
        /// Does nothing until a player is latched, and only acts when isPlayer matches that
        /// player's GetIsPlayer; the first-place and second-place prop groups are shown as
        /// opposites.
        /// </summary>
        public void OnPlayerReachEndLine(bool isPlayer)
        {
            if (_player == null)
            {
                return;
            }

            if (_player.GetIsPlayer() == isPlayer)
            {
                foreach (var go in FirstElements)
                {
                    go.SetActive(_player.finishedFirst);
                }
            
                foreach (var go in SecondElements)
                {
                    go.SetActive(!_player.finishedFirst);
                }

                if (isPlayer && _player.finishedFirst)
                {
                    GameManager.instance.cameraSmoothTransform.enabled = false;
                    GameManager.instance.ConfigureNewSmoothLookAt(_player.transform, 3,
                        MainCamPos.transform.position, 2, new Vector3(-0.1f, 0, 1));
                }
            }
        }

        void Update()
        {
            // Runs from the finishing line until the trophy is touched, after which the player has
            // no physics.
            if (!_reachedTrophy && _player != null && _player.hasEnteredFinishingLine)
            {
                _player?.DoUpdate();

                if (_player.finishedFirst)
                {
                    if (_player.rigidBody.velocity.x < MIN_X_VELOCITY)
                    {
                        // A slow first finisher gets a fixed (2, 2, 0), which also clears any y
                        // and z motion.
                        _player.rigidBody.velocity = new Vector3(2, 2, 0);
                    }
                }

                // The cap changes x only; e.g. (4, 1, 0) becomes (3, 1, 0).
                if (_player.rigidBody.velocity.x > MAX_X_VELOCITY)
                {
                    Vector3 newVelocity = _player.rigidBody.velocity;
                    newVelocity.x = MAX_X_VELOCITY;
                    _player.rigidBody.velocity = newVelocity;
                }
            }
        }

        private void OnDestroy()
        {
            if (_happySequenceDance != null && _happySequenceDance.IsActive())
            {
                _happySequenceDance.Kill();
            }
            	
            if (_happySequenceCamera != null && _happySequenceCamera.IsActive())
            {
                _happySequenceCamera.Kill();
            }
        }
    }
}
