/*
 * Animates a flag from hidden to shown: Awake sets the animated transform to rotationHidded around
 * Z at zero scale, and SHOW gives it full scale and tweens its Z rotation to rotationShowned in
 * half a second.
 */
using UnityEngine;
using DG.Tweening;
namespace TalroDor.Internal
{
    public class Flag : AAMonoBehaviour
    {
        public float rotationHidded;
        public float rotationShowned;
        public Transform transformToAnimate;

        bool isShowned;

        void Awake()
        {
            transform.localRotation =Quaternion.identity;
            transformToAnimate.localEulerAngles=rotationHidded*Vector3.forward;
            transformToAnimate.localScale = Vector3.zero;
        }

        public void SHOW()
        {
            // Later calls return here, so the tween runs at most once per instance.
            if(isShowned)
            {
                return;
            }

            isShowned = true;
            transformToAnimate.localScale = Vector3.zero;
            transformToAnimate.localScale = Vector3.one;
            transformToAnimate.DOLocalRotate(rotationShowned * Vector3.forward, .5f);
        }
    }
}
