/*
 * Makes a ground piece drop under physics when touched, then shrink away, snap back to where it
 * was and grow back. Start gives each piece a random extra tilt. isFalling blocks new falls from
 * the first MakeItFall until the respawn tween ends. Collisions with layer 9 or 10 fall at once or
 * after timeToFall, and leaving a layer-9 trigger always falls at once.
 */
using UnityEngine;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class GroundCollapse : MonoBehaviour
    {
        public Rigidbody rigidBody = null;

        public float respawnDelay = 2f;
        public float hideDuration = 2f;
        public float respawnDuration = 0.25f;

        /// <summary>
        /// Each axis adds a random offset between -value and +value degrees to the starting
        /// rotation.
        /// </summary>
        public Vector3 randomAngleRotationAtStart = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// A negative value turns off collision-triggered falls. 0 falls on contact, and a positive
        /// value waits that many seconds.
        /// </summary>
        public float timeToFall = -1f;

        private bool isFalling = false;
        private Vector3 savedPosition = Vector3.zero;
        private Vector3 savedRotation = Vector3.zero;
        private Vector3 savedScale = Vector3.one;

        private Tween scaleTween;
        
        private Tween fallingTimerTween;
        private float currentTimer = 0f;

        private void Start()
        {
            Vector3 original = transform.localRotation.eulerAngles;
            // For example, a value of (0,0,5) and a starting z of 10 gives a z angle somewhere
            // from 5 to 15.
            transform.localRotation = Quaternion.Euler(new Vector3(original.x + Random.Range(-randomAngleRotationAtStart.x, randomAngleRotationAtStart.x),
                original.y + Random.Range(-randomAngleRotationAtStart.y, randomAngleRotationAtStart.y),
                original.z + Random.Range(-randomAngleRotationAtStart.z, randomAngleRotationAtStart.z)));
        }

        public void MakeItFall()
        {
            if (isFalling)
            {
                return;
            }
            isFalling = true;

            // The pose is saved before physics moves the body and restored when the piece
            // respawns.
            savedPosition = transform.localPosition;
            savedRotation = transform.localRotation.eulerAngles;
            savedScale = transform.localScale;

            // Turning kinematic off hands the body to physics, and clearing both velocities makes
            // it start falling from rest.
            rigidBody.isKinematic = false;
            rigidBody.angularVelocity = Vector3.zero;
            rigidBody.velocity = Vector3.zero;

            scaleTween?.Kill();
            // With the defaults, it waits 2s, shrinks to 0.1 over 2s and grows back over 0.25s, so
            // isFalling clears about 4.25s after the call.
            scaleTween = transform.DOScale(0.1f, hideDuration).SetDelay(respawnDelay).SetEase(Ease.InSine).OnComplete(delegate 
            {   
                scaleTween?.Kill();
                // The body goes kinematic before the transform is reset so physics stops moving
                // it.
                rigidBody.isKinematic = true;
                rigidBody.angularVelocity = Vector3.zero;
                rigidBody.velocity = Vector3.zero;
                transform.localPosition = savedPosition;
                transform.localRotation = Quaternion.Euler(savedRotation);

                scaleTween = transform.DOScale(savedScale, respawnDuration).SetEase(Ease.OutSine).OnComplete(delegate { 
                
                    scaleTween?.Kill();
                    // This is the only place that clears the flag, so the piece can fall again
                    // only after it is fully restored.
                    isFalling = false;
                });
            });
        }

        private void OnTriggerExit(Collider other)
        {
            if (!isFalling)
            {
                if (other.gameObject.layer == 9)
                {
                    MakeItFall();
                }
            }
        }

        private void OnCollisionEnter(Collision other)
        {
            if (!isFalling)
            {
                if (other.collider.gameObject.layer == 9 || other.collider.gameObject.layer == 10)
                {
                    if (timeToFall >= 0)
                    {
                        // Every new contact restarts the delay. With timeToFall 1, contacts at 0s
                        // and 0.5s make it fall at 1.5s.
                        fallingTimerTween?.Kill();
                        if (timeToFall > 0)
                        {
                            fallingTimerTween = DOVirtual.DelayedCall(timeToFall, MakeItFall);
                        }
                        else
                        {
                            MakeItFall();
                        }
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // Killing the tweens keeps their callbacks from touching this object after it is
            // destroyed.
            fallingTimerTween?.Kill();
            scaleTween?.Kill();
        }
    }
}
