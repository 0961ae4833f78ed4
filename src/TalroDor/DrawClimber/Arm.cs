/*
 * Drives one climber arm made of per-side collider segments. InitColliders must run first to copy
 * the right and left collider lists that the removal and length methods work on. OnCollisionEnter,
 * once the game has started, records which of this arm's colliders were touched and plays
 * throttled haptics for the player. DestroyCollisionParts later consumes that record and cuts each
 * touched side from the hit segment to the end of its list. DestroyPartOfTheArm instead trims a
 * share of segments from the end of each side. Both removal paths raise events with the removed
 * positions and which sides lost parts. HandsUp and DoHappyHands play looping celebration tweens
 * that OnDestroy kills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class Arm : MonoBehaviour {
        public Transform rightArmParent;
        public Transform leftArmParent;
        public HingeJoint hingeJoint;
        public Rigidbody rigidBody;
        /// <summary>
        /// Contacts of the most recent collision only, replaced on every OnCollisionEnter and
        /// emptied by DestroyCollisionParts; OnDrawGizmos draws them.
        /// </summary>
        List<ContactPoint> contactPointList;
        /// <summary>
        /// The thisCollider of each contact in the latest collision, waiting for
        /// DestroyCollisionParts to cut from them.
        /// </summary>
        private List<Collider> colliderList = new List<Collider>();

        /// <summary>
        /// Private copies made in InitColliders, so removing entries here never changes the
        /// caller's lists.
        /// </summary>
        private List<Collider> rightArmColliders;
        private List<Collider> leftArmColliders;
        public AAGameEventListVector3 onDestroyArmParts;
        public AAGameEventBool rightArmPartsDestroyed;
        public AAGameEventBool leftArmPartsDestroyed;

        /// <summary>
        /// Passed into every destroy event so listeners can tell the player's arm from an
        /// opponent's; haptics are only played when it is true.
        /// </summary>
        private bool isPlayer;
        private bool lastArmCollisionIsRightArm;
        private float newArmRotation;
        /// <summary>
        /// Arm z rotation at the last haptic played on a side change or big turn; only that branch
        /// updates it.
        /// </summary>
        private float lastArmRotation;
        private bool lastHapticPlayedIsForRightArm;
        /// <summary>
        /// Time.realtimeSinceStartup of the last haptic, used both for the 0.15 s and the 0.5 s
        /// throttles.
        /// </summary>
        private float lastHapticArm;

        public void AddSpline(Transform playerArm) {
        }
        /// <summary>
        /// Must be called before GetArmsLength or DestroyCollisionParts, which iterate both lists
        /// without a null check.
        /// </summary>
        public void InitColliders(bool isPlayer, List<Collider> rightList, List<Collider> leftList) {
            this.isPlayer = isPlayer;
            this.rightArmColliders = new List<Collider>(rightList);
            this.leftArmColliders = new List<Collider>(leftList);
        }

        /// <summary>
        /// The motor is zeroed and the connected body cleared before destruction, so the joint
        /// stops driving whatever it was attached to.
        /// </summary>
        public void DestroyArm() {
            if (hingeJoint != null) {
                var mo = hingeJoint.motor;
                mo.targetVelocity = 0;
                mo.force = 0;
                hingeJoint.connectedBody = null;
                hingeJoint.motor = mo;
            }

            // Spline-built segment objects under the arm are destroyed explicitly before the arm
            // itself.
            foreach (var c in this.gameObject.GetComponentsInChildren<MeshAlongSplineV2>()) {
                c.DestroyObjects(0) ;
            }

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Kills the looping DoHappyHands sequence, which targets this component, and runs the same
        /// joint and spline teardown when the object is destroyed from elsewhere.
        /// </summary>
        private void OnDestroy() {
            DOTween.Kill(this);
            DestroyArm();
        }

        /// <summary>
        /// Contacts are ignored until GameManager reports the game has started, so nothing is
        /// recorded for DestroyCollisionParts before that.
        /// </summary>
        private void OnCollisionEnter(UnityEngine.Collision other) {
            if (!GameManager.instance.gameHasStarted) {
                return;
            }

            contactPointList = other.contacts.ToList();
            // A fresh list per collision means only the latest collision's colliders are kept for
            // DestroyCollisionParts.
            colliderList = new List<Collider>();
            for (int i = 0; i < contactPointList.Count; i++) {
                colliderList.Add(other.contacts[i].thisCollider);

                // With several contacts, the last one decides the side, and the rotation stored is
                // the whole arm's z angle either way.
                if (ABTestHandler.instance.hapticSteps) {
                    if (other.contacts[i].thisCollider.transform.IsChildOf(rightArmParent)) {
                        newArmRotation = this.transform.rotation.eulerAngles.z;
                        lastArmCollisionIsRightArm = true;
                    } else {
                        newArmRotation = this.transform.rotation.eulerAngles.z;
                        lastArmCollisionIsRightArm = false;
                    }
                }
            }

            // A new step haptic plays when the touching side differs from the last haptic's side,
            // or the arm has turned more than 150 degrees since then, and at least 0.15 s has
            // passed. For example, rotations 10 and 200 give DeltaAngle -170, which counts.
            // Otherwise a plain impact plays if 0.5 s have passed.
            if (ABTestHandler.instance.hapticSteps && this.isPlayer && contactPointList.Count > 0) {
                if (lastArmCollisionIsRightArm != lastHapticPlayedIsForRightArm || (Mathf.Abs(Mathf.DeltaAngle(newArmRotation, lastArmRotation)) > 150f)) {
                    if (Time.realtimeSinceStartup - lastHapticArm > 0.15f) {
                        lastHapticPlayedIsForRightArm = lastArmCollisionIsRightArm;
                        HapticHelper.LightImpact();
                        lastArmRotation = newArmRotation;
                        lastHapticArm = Time.realtimeSinceStartup;
                    }
                } else {
                    if (canHapticHarm) {
                        HapticHelper.LightImpact();
                        lastHapticArm = Time.realtimeSinceStartup;
                    }
                }
            }
        }

        /// <summary>
        /// True once at least 0.5 s have passed since the last arm haptic, so repeated contacts on
        /// the same side buzz at most twice a second.
        /// </summary>
        bool canHapticHarm {
            get {
                if ((Time.realtimeSinceStartup - lastHapticArm) < 0.5f) {
                    return false ;
                }
                return true ;
            }
        }

        /// <summary>
        /// Cuts from every collider recorded by the last collision, then empties both records so
        /// the same contact is never processed twice. If two contacts hit the same side, the second
        /// may already be removed from the list, and its search then finds nothing.
        /// </summary>
        public void DestroyCollisionParts(bool isPlayer) {
            this.isPlayer = isPlayer;

            if (colliderList.Count > 0) {
                for (int i = 0; i < colliderList.Count; i++) {
                    if (colliderList[i] != null) {
                        DestroyParts(colliderList[i]);
                    }
                }
            }
            contactPointList = new List<ContactPoint>();
            colliderList = new List<Collider>();
        }

        /// <summary>
        /// For each side, removes about percentToRemove of its segments, walking from the end of
        /// the list backwards. It returns true if either side lost at least one part.
        /// </summary>
        public bool DestroyPartOfTheArm(float percentToRemove) {
            List<Vector3> collisionPointList = new List<Vector3>();
            MeshAlongSplineV2 meshAlongSpline ;

            int test;
            bool removedRightArmPart = false;
            bool removedLeftArmPart = false;
            if (rightArmColliders != null) {
                // At least one segment is always targeted, even for 0. For example, 10 colliders
                // at 0.3 give 3, and at 0.05 give max(1, 0.5) = 1.
                test = (Mathf.RoundToInt(Mathf.Max(1, percentToRemove * rightArmColliders.Count)));

                meshAlongSpline = this.rightArmParent.GetComponentInChildren<MeshAlongSplineV2>() ;

                // Entries that are already destroyed fail the Unity null check and are skipped
                // without using up the count. If all are gone, the loop just ends.
                for (int i = rightArmColliders.Count - 1; i >= 0; i--) {
                    if (rightArmColliders[i]) {
                        collisionPointList.Add(rightArmColliders[i].bounds.center);
                        if (meshAlongSpline) {
                            meshAlongSpline.DestroySharedMeshAndCollider(rightArmColliders[i].gameObject);
                        }
                        // The collider's parent object is destroyed, and the collider stays in the
                        // list but is disabled, so GetArmsLength stops counting it at once.
                        Destroy(rightArmColliders[i].transform.parent.gameObject);
                        removedRightArmPart = true;
                        rightArmColliders[i].enabled = false;

                        test--;
                        if (test == 0) {
                            break;
                        }
                    }
                }
            }

            if (leftArmColliders != null) {
                test = (Mathf.RoundToInt(Mathf.Max(1, percentToRemove * leftArmColliders.Count)));
                meshAlongSpline = this.leftArmParent.GetComponentInChildren<MeshAlongSplineV2>() ;

                for (int i = leftArmColliders.Count - 1; i >= 0; i--) {
                    if (leftArmColliders[i]) {
                        collisionPointList.Add(leftArmColliders[i].bounds.center);

                        if (meshAlongSpline) {
                            meshAlongSpline.DestroySharedMeshAndCollider(leftArmColliders[i].gameObject);
                        }

                        Destroy(leftArmColliders[i].transform.parent.gameObject);
                        removedLeftArmPart = true;
                        leftArmColliders[i].enabled = false;
                        test--;
                        if (test == 0) {
                            break;
                        }
                    }
                }
            }

            // The positions event fires only for the player and only when something was removed;
            // the side events fire for both, guarded by their assets being set.
            if (isPlayer && collisionPointList.Count != 0) {
                onDestroyArmParts.Raise(collisionPointList);
            }

            if (removedRightArmPart && rightArmPartsDestroyed) {
                rightArmPartsDestroyed.Raise(isPlayer);
            }
            if (removedLeftArmPart && leftArmPartsDestroyed) {
                leftArmPartsDestroyed.Raise(isPlayer);
            }

            return removedRightArmPart || removedLeftArmPart;
        }

        /// <summary>
        /// Counts live, enabled segments on both sides. Segments that DestroyPartOfTheArm has
        /// disabled or that have been destroyed are not counted.
        /// </summary>
        public int GetArmsLength()
        {
            int length = 0;
            foreach (Collider c in rightArmColliders)
            {
                if (c != null && c.enabled)
                {
                    length++;
                }
            }
            foreach (Collider c in leftArmColliders)
            {
                if (c != null && c.enabled)
                {
                    length++;
                }
            }
            return length;
        }

        /// <summary>
        /// The arm tweens to 90 degrees z over 0.2 s, while each side's parent snaps to plus or
        /// minus 35 before the waving loop starts.
        /// </summary>
        public void HandsUp()
        {
            this.transform.DOLocalRotate(new Vector3(0, 0, 90), .2f);
            leftArmParent.parent.localEulerAngles = new Vector3(0, 0, 35);
            rightArmParent.parent.localEulerAngles = new Vector3(0, 0, -35);
            DoHappyHands();
        }


        public void DoHappyHands() {
            // Previous sequences targeting this are killed first, so calling this again does not
            // stack loops.
            DOTween.Kill(this);
            var seq = DOTween.Sequence();
            // The left side swings to -35 at 0 s and the right side to 35 at 0.1 s, and each
            // swings back at 0.4 s and 0.5 s. Each move lasts 0.3 s, so one cycle takes 0.8 s.
            seq.Insert(0f,leftArmParent.parent.DOLocalRotate(new Vector3(0,0,-35),.3f).SetEase(Ease.Linear));
            seq.Insert(0.1f,rightArmParent.parent.DOLocalRotate(new Vector3(0,0,35),.3f).SetEase(Ease.Linear));
            seq.Insert(0.4f,leftArmParent.parent.DOLocalRotate(new Vector3(0,0,35),.3f).SetEase(Ease.Linear));
            seq.Insert(0.5f,rightArmParent.parent.DOLocalRotate(new Vector3(0,0,-35),.3f).SetEase(Ease.Linear));
            // Infinite loops, and SetTarget(this) is what lets DOTween.Kill(this) in OnDestroy and
            // DoHappyHands stop it.
            seq.SetLoops(-1).SetTarget(this);
        }

        /// <summary>
        /// Finds the list entry matching the collider and removes it and every entry after it on
        /// that side. If segment 3 of 8 is hit, entries 3 to 7 are removed and 0 to 2 stay. Live
        /// ones are destroyed along the way.
        /// </summary>
        void DestroyParts(Collider collider) {
            List<Vector3> collisionPointList = new List<Vector3>();


            MeshAlongSplineV2 meshAlongSpline ;

            bool removedRightArmPart = false;
            bool removedLeftArmPart = false;

            meshAlongSpline = rightArmParent.GetComponentInChildren<MeshAlongSplineV2>();

            for (int i = 0; i < rightArmColliders.Count; i++) {
                if (rightArmColliders[i] && rightArmColliders[i].transform == collider.transform) {
                    // RemoveAt(i) shifts the next entry into slot i, so the loop keeps removing at
                    // the same index until the tail is gone.
                    while (rightArmColliders.Count > i) {
                        if (rightArmColliders[i]) {
                            collisionPointList.Add(rightArmColliders[i].bounds.center);
                            if (meshAlongSpline) {
                                meshAlongSpline.DestroySharedMeshAndCollider(rightArmColliders[i].gameObject);
                            }

                            Destroy(rightArmColliders[i].transform.parent.gameObject);
                            removedRightArmPart = true;
                        }
                        rightArmColliders.RemoveAt(i);
                    }
                    break;
                }
            }

            meshAlongSpline = leftArmParent.GetComponentInChildren<MeshAlongSplineV2>();

            for (int i = 0; i < leftArmColliders.Count; i++) {
                if (leftArmColliders[i] && leftArmColliders[i].transform == collider.transform) {
                    while (leftArmColliders.Count > i) {
                        if (leftArmColliders[i]) {
                            collisionPointList.Add(leftArmColliders[i].bounds.center);

                            if (meshAlongSpline) {
                                meshAlongSpline.DestroySharedMeshAndCollider(leftArmColliders[i].gameObject);
                            }

                            Destroy(leftArmColliders[i].transform.parent.gameObject);
                            removedLeftArmPart = true;
                        }
                        leftArmColliders.RemoveAt(i);
                    }
                    break;
                }
            }

            for (int i = 0; i < leftArmColliders.Count; i++) {
                if (leftArmColliders[i]) {
                    leftArmColliders[i].enabled = false;
                }
            }
            for (int i = 0; i < rightArmColliders.Count; i++) {
                if (rightArmColliders[i]) {
                    rightArmColliders[i].enabled = false;
                }
            }


            for (int i = 0; i < leftArmColliders.Count; i++) {
                if (leftArmColliders[i]) {
                    leftArmColliders[i].enabled = true;
                }
            }
            for (int i = 0; i < rightArmColliders.Count; i++) {
                if (rightArmColliders[i]) {
                    rightArmColliders[i].enabled = true;
                }
            }

            // Unlike DestroyPartOfTheArm, this raises the positions event for the player even when
            // no segment matched and the list is empty.
            if (isPlayer) {
                onDestroyArmParts.Raise(collisionPointList);
            }

            if (removedRightArmPart && rightArmPartsDestroyed) {
                rightArmPartsDestroyed.Raise(isPlayer);
            }
            if (removedLeftArmPart && leftArmPartsDestroyed) {
                leftArmPartsDestroyed.Raise(isPlayer);
            }
        }

        /// <summary>
        /// Draws 0.1-unit yellow spheres at the last recorded contacts; they disappear once
        /// DestroyCollisionParts resets the list.
        /// </summary>
        void OnDrawGizmos() {
            Gizmos.color = Color.yellow;
            if (contactPointList != null && contactPointList.Count > 0) {
                for (int i = 0; i < contactPointList.Count; i++) {
                    Gizmos.DrawSphere(contactPointList[i].point, 0.1f);
                }
            }
        }
    }
}
