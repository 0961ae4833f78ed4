/*
 * A one-shot wheel released by a layer 9 trigger: its rigidbody becomes non-kinematic, a door
 * optionally turns −90° about z over 0.5 s, and MeshBender children are collected. DoUpdate,
 * called from outside, stops it once it reaches wheelHorizontalLimit's x or its time runs out.
 * Stopping adds a Rigidbody to each MeshBender object. _stopped prevents any re-trigger.
 */
using TalroDor.Internal.Spline;
using DG.Tweening;
using UnityEngine;

namespace Raltato
{
    public class RollingWheel : MonoBehaviour
    {
        public Rigidbody rigidBody;
        public Transform wheelHorizontalLimit;
        public GameObject wheelDoor;
        public bool rotateDoor;
        
        private float _lifeTime;
        
        private bool _rolling;
        private bool _stopped;

        private MeshBender[] _splineObjects;

        private void Awake()
        {
            // Time budget in seconds is distance divided by 3; a limit 12 units away gives 4 s.
            _lifeTime = Vector3.Distance(wheelHorizontalLimit.position, transform.position) / 3;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_rolling || _stopped)
                return;
            if (other.gameObject.layer == 9)
            {
                // Activate gravity.
                rigidBody.isKinematic = false;
                _rolling = true;
                if (rotateDoor)
                {
                    wheelDoor.transform.DOLocalRotate(-90 * Vector3.forward, 0.5f).SetRelative().SetEase(Ease.Linear);
                }
                _splineObjects = GetComponentsInChildren<MeshBender>();
            }
        }

        public void DoUpdate()
        {
            if (!_rolling || _stopped)
                return;
            // Only x is compared, so the limit counts as reached once the wheel is at or beyond it
            // in +x.
            if (transform.position.x >= wheelHorizontalLimit.position.x)
            {
                StopWheel();
                return;
            }

            _lifeTime -= Time.deltaTime;
            if (_lifeTime <= 0)
            {
                StopWheel();
            }
        }

        private void StopWheel()
        {
            _stopped = true;
            _rolling = false;
            // Destroyed MeshBenders fail the Unity null test and are skipped.
            if (_splineObjects != null)
                foreach (MeshBender rend in _splineObjects)
                    if (rend)
                        rend.gameObject.AddComponent<Rigidbody>();
        }
        
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(wheelHorizontalLimit.position, 1.0f);
        }
    }
}
