/*
 * When a collider on layer 9 enters the trigger, the platform moves to endPos at constant speed
 * while the player's PlayerBase transform is pulled toward a point 0.3 above it. After
 * waitBeforeMovingBack the platform returns to _beginPos, and only then is _elevatorActive
 * cleared, so one run happens at a time. OnDestroy kills any running tween.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.DrawClimber;

namespace Raltato
{
    public class Elevator : MonoBehaviour
    {
        public Transform endPos;
        public Transform platform;

        public float elevatorSpeed = 1f;
        public float waitBeforeMovingBack = 1;
        private bool _elevatorActive;
        private Vector3 _beginPos;

        private Tween _elevatorTween;
        private Transform _player;

        private void DoMove()
        {
            _elevatorTween?.Kill();
            _elevatorTween = platform.DOMove(endPos.position, elevatorSpeed).SetSpeedBased().SetEase(Ease.Linear).OnUpdate(() =>
            {
                // Elapsed time times 2 over the duration rises from 0 to 2; with a 4 s duration it
                // is 0.5 at 1 s. Lerp clamps it at 1, so from halfway on the player sits exactly
                // on the target.
                float tweenForce = _elevatorTween.position * 2 / _elevatorTween.Duration();
                _player.position = Vector3.Lerp(_player.position, platform.position + Vector3.up * 0.3f, tweenForce);
            }).OnComplete(() =>
            {
                _elevatorTween?.Kill();
                // The return leg does not move the player.
                _elevatorTween = platform.DOMove(_beginPos, elevatorSpeed).SetSpeedBased().SetEase(Ease.Linear).SetDelay(waitBeforeMovingBack).OnComplete(()=> {
                    _elevatorActive = false;
                });
            });
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_elevatorActive)
                return;
            if (other.gameObject.layer == 9)
            {
                _elevatorActive = true;
                _player = other.transform.GetComponentInParent<PlayerBase>().transform;
                // The elevator object's own position is recorded here, not the platform's.
                _beginPos = transform.position;
                DoMove();
            }
        }

        private void OnDestroy()
        {
            _elevatorTween?.Kill();
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, endPos.position);
        }
    }
}
