/*
 * Runs the jump ending. The trigger on this object latches the first player to enter, records its
 * x speed and attaches the boost effect. ONUpdate, called from outside, keeps a first-finishing
 * player moving. EndGameJumpStart then calls DoJump, which turns the recorded speed into a launch
 * force and an FOV kick and starts stripping the arms. EndGameJumpArrival blocks report their coin
 * value through OnArrival, and once the body comes to rest the last value reported is credited and
 * onWinAnimationDone fires.
 */
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameJump : MonoBehaviour
    {
        //Player Jump Settings
        public int MinJumpPower = 1000;
        /// <summary>
        /// Jump force is interpolated between MinJumpPower and this value by entry speed divided by
        /// MaxPlayerSpeeed; any speed at or above MaxPlayerSpeeed gets the full value.
        /// </summary>
        public int MaxJumpPower = 10000;
        public int MaxPlayerSpeeed = 10;

        //Camera Arrival Settings
        private Vector3 cameraPositionStartPosition = new Vector3(-10f, 4f, -3.25f);
        private Vector3 cameraPointAxis = new Vector3(-0.16f, 0, 1f);

        private Vector3 cameraJumpPosition = new Vector3(-12.25f, 12f, 3.2f);
        private Vector3 cameraJumpPointAxis = new Vector3(0, 0.1f, 1f);
        
        /// <summary>
        /// Floor on the x velocity before the jump; in ONUpdate a slower finisher has its whole
        /// velocity replaced by (2, 1, 0).
        /// </summary>
        private const float MIN_VELOCITY_X = 2;
        private const float MAX_CAMERA_JUMP_FOV = 50;
        private const float CAMERA_FOV_CHANGE_ANIM_SPEED = 1f;
        private const float CAMERA_FOV_CHANGE_DURATION = 1f;
        private const float ARM_DESTROY_PART_DELAY = 0.1f;
        
        public AAGameEvent onWinAnimationDone;

        public GameObject Clouds;
        public List<ArrivalDatas> Arrivals;
        public GameObject BoostFX;

        private bool _started;
        private bool _hasJump;
        private bool _isArrived;
        private PlayerBase _player;
        /// <summary>
        /// X velocity captured at trigger entry; DoJump scales power and FOV from this, not from
        /// the speed at jump time.
        /// </summary>
        private float _initialSpeed;
        /// <summary>
        /// Coin value of the last arrival block entered; each OnArrival call overwrites it, so the
        /// last block touched before the body comes to rest decides the reward.
        /// </summary>
        private int _coinsEarned;
        
        [SerializeField] List<GameObject> toActivateWhenEntered;

        [System.Serializable]
        public class ArrivalDatas
        {
            public EndGameJumpArrival Arrival;
            public int Coins;
            public Color InactiveColor;
            public Color ActiveColor;
        }

        private void Awake()
        {
            Clouds.SetActive(false);
            // Each entry needs its Arrival set; Init gives the block this object so it can report
            // back through OnArrival.
            for (int i = 0; i < Arrivals.Count; i++)
            {
                ArrivalDatas arrivalDatas = Arrivals[i];
                arrivalDatas.Arrival.Init(this, arrivalDatas.Coins, arrivalDatas.InactiveColor,arrivalDatas.ActiveColor);
            }

            BoostFX.SetActive(false);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only the first qualifying player is latched; later entries, including other racers,
            // are ignored.
            if (_started) return;

            if (other.CompareTag(TagNames.PLAYER))
            {
                PlayerBase player = other.gameObject.GetComponentInParent<PlayerBase>();
                if (player != null)
                {
                    _player = player;
                    _started = true;
                    
                    _initialSpeed = _player.rigidBody.velocity.x;
                    
                    if(player.GetIsPlayer())
                    {
                        GameManager.instance.ConfigureNewSmoothLookAtLocal(_player.transform, 5,
                        cameraPositionStartPosition, 1, cameraPointAxis);
                        Clouds.SetActive(true);
                    }
                    
                    // The boost effect is reparented onto the player and zeroed so it follows
                    // them; it stays hidden until ONUpdate enables it.
                    BoostFX.transform.SetParent(_player.transform);
                    BoostFX.transform.localScale = Vector3.one;
                    BoostFX.transform.localPosition = Vector3.zero;
                }
            }
        }

        public void ONUpdate(bool gameStarted)
        {
            // Before the jump, only a player flagged finishedFirst is driven here; other racers
            // get no DoUpdate call from this component.
            if (!_hasJump && _player!= null && _player.finishedFirst)
            {
                _player?.DoUpdate();
                BoostFX.SetActive(true);
                if (_player.finishedFirst)
                {
                    if (_player.rigidBody.velocity.x < MIN_VELOCITY_X)
                    {
                        _player.rigidBody.velocity = new Vector3(MIN_VELOCITY_X, 1, 0);
                    }

                }
            }
            else if (_hasJump && !_isArrived)
            {
                // After the jump, arrival means the body sleeps or its squared speed is
                // effectively zero; _isArrived makes the reward and the event happen once.
                if (_player.rigidBody.IsSleeping() || _player.rigidBody.velocity.sqrMagnitude <= Mathf.Epsilon)
                {
                    if (_player.GetIsPlayer() && _player.finishedFirst)
                    {
                        HapticHelper.MediumImpact();
                        _isArrived = true;
                        RewardManager.instance.coinsEarned += _coinsEarned;
                        onWinAnimationDone.Invoke();
                    }
                }
            }
        }

        public void DoJump()
        {
            if (_hasJump) return;
            HapticHelper.MediumImpact();

            _hasJump = true;

            // Example: entry speed 5 with MaxPlayerSpeeed 10 gives 0.5, so power is Lerp(1000,
            // 10000, 0.5) = 5500 on both x and y; a negative speed is clamped by Lerp to
            // MinJumpPower.
            float percentPower = Mathf.Min(1f, _initialSpeed / MaxPlayerSpeeed);

            float power = Mathf.Lerp(MinJumpPower, MaxJumpPower, percentPower);
            // Arm destruction starts for any latched racer, but only a finishedFirst player gets
            // the launch force and camera change.
            StartCoroutine(DestroyRoutine());
            if (!_player.finishedFirst) return;
            _player.rigidBody.AddForce(new Vector3(power, power, 0));

            if(_player.GetIsPlayer())
            {
                GameManager.instance.ConfigureNewSmoothLookAtLocal(_player.transform, 5,
                cameraJumpPosition, 2, cameraJumpPointAxis);
                // With percentPower 0.5 the FOV widens by 25 over one second, and the second
                // tween, delayed two seconds, brings it back to the starting value.
                float toAdd = Mathf.Lerp(0, MAX_CAMERA_JUMP_FOV, percentPower);

                Camera cam = GameManager.instance.smoothLookAt.GetComponent<Camera>();

                float initialFOV = cam.fieldOfView;
                cam.DOFieldOfView(initialFOV + toAdd, CAMERA_FOV_CHANGE_DURATION);
                cam.DOFieldOfView(initialFOV, CAMERA_FOV_CHANGE_DURATION).SetDelay(2);
                
            }
            
        }

        IEnumerator DestroyRoutine()
        {
            // Calls DestroyArmsAnimated every 0.1 s until it returns false, then removes the arm
            // with DestroyArm; a destroyed player ends the routine early.
            while (true)
            {
                if (_player == null) yield break;
                if (!_player.DestroyArmsAnimated()) break;
                yield return new WaitForSeconds(ARM_DESTROY_PART_DELAY);
            }

            if (_player != null) _player.DestroyArm();
        }

        public void OnArrival(int coins)
        {
            if (_player != null && _player.GetIsPlayer())
            {
                HapticHelper.LightImpact();
            }

            _coinsEarned = coins;
        }
    }
}
