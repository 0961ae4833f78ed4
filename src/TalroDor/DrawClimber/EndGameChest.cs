/*
 * Runs the end-of-level chest, which stays hidden and inert until a racer passes through its
 * trigger, and then is shown and opened only for the racer that finished first. The trigger
 * records that racer in _player, and OnPlayerReachEndLine turns on the animator and the solid
 * collider. Either a collision or a delayed call after the camera move then runs
 * OnPlayerReachedChest, which stops the racer and opens the chest. Until the chest opens, Update
 * drives the recorded racer's DoUpdate each frame.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{
    public class EndGameChest : MonoBehaviour
    {
        const string OPEN_TRIGGER = "Open";
        const float OPEN_UI_DELAY = .5f;
        const float MAX_WAIT_FOR_SLOW_ONES = 2;
        const float CAMERA_FOCUS_SPEED = 3f;

        public Transform Chest;
        public Transform GoldPile;
        public Animator Anim;
        public GameObject Particles;
        public Transform MainCamPos;
        public Collider ChestCollider;

        public AAGameEvent onWinAnimationDone;

        bool _chestAppeared;
        bool _chestOpened;
        PlayerBase _player;

        void Start()
        {
            // Animator off, chest and gold pile at zero scale and collider off, so nothing shows
            // or blocks until OnPlayerReachEndLine enables them.
            Anim.enabled = false;
            Chest.localScale = Vector3.zero;
            GoldPile.localScale = Vector3.zero;

            ChestCollider.enabled = false;
        }

        void OpenChest()
        {
            if (_player.GetIsPlayer())
            {
                HapticHelper.MediumImpact();
            }
            
            Anim.SetTrigger(OPEN_TRIGGER);
            _chestOpened = true;
            
            // Particles and the win event wait OPEN_UI_DELAY (0.5 s) after the open trigger, and
            // the event is raised for the human player only.
            DOVirtual.DelayedCall(OPEN_UI_DELAY, () =>
            {
                Particles.SetActive(true);
                if(_player.GetIsPlayer())
                    onWinAnimationDone.Invoke();
            });
            
        }

        void OnPlayerReachedChest()
        {
            // _chestAppeared is set only together with _player, so this guard also keeps _player
            // non-null. _chestOpened stops the collision and the delayed call from opening the
            // chest twice.
            if (!_chestAppeared || _chestOpened) return;

            _player.ForceStopPlayer();

            if (_player.finishedFirst)
            {
                OpenChest();
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag("Player"))
            {
                OnPlayerReachedChest();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only the first racer with a PlayerBase to enter the trigger is kept, and later
            // entries are ignored.
            if (_chestAppeared) return;

            if (other.CompareTag("Player"))
            {
                PlayerBase player = other.gameObject.GetComponentInParent<PlayerBase>();
                if (player != null)
                {
                    _player = player;
                    _chestAppeared = true;
                    
                    //If the player already reached the end zone we can call the apparition of the chest manually
                    if (_player.hasEnteredFinishingLine)
                    {
                        OnPlayerReachEndLine(_player.GetIsPlayer());
                    }
                }
            }
        }

        public void OnPlayerReachEndLine(bool isPlayer)
        {
            if (_player == null)
            {
                return;
            }
            // Acts only when the call concerns the recorded racer (same human/AI flag) and that
            // racer finished first.
            if (_player.GetIsPlayer() == isPlayer && _player.finishedFirst)
            {
                Anim.enabled = true;
                ChestCollider.enabled = true;
                if (isPlayer)
                {
                    GameManager.instance.cameraSmoothTransform.enabled = false;
                    GameManager.instance.ConfigureNewSmoothLookAt(Chest, CAMERA_FOCUS_SPEED, MainCamPos.transform.position, MAX_WAIT_FOR_SLOW_ONES);
                    // After MAX_WAIT_FOR_SLOW_ONES (2 s) the chest counts as reached even if no
                    // collision happened.
                    DOVirtual.DelayedCall(MAX_WAIT_FOR_SLOW_ONES, OnPlayerReachedChest);
                }
            }
        }

        void Update()
        {
            // Once the chest is opened, the racer's per-frame update is no longer driven from
            // here.
            if (!_chestOpened)
            _player?.DoUpdate();
        }
    }
}
