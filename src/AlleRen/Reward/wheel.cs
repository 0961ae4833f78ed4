/*
 * Spins a prize wheel and reports which slot stopped under the pin. DORotate starts a coroutine
 * that rotates the parent transform every frame by rotateSpeed, while two tweens ramp that speed
 * up and then down. When the second tween completes, WheelIsStopped picks the winning slot,
 * removes it from wheelParts and passes it and the rest to the callback. The two Init overloads
 * fill the slots, either with shuffled rewards or by copying slots from another wheel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace AlleRen.Reward
{
    public class wheel : MonoBehaviour
    {
        public RectTransform pin;
        public List<WheelPart> wheelParts;
        public int coins;
        public List<int> rewards;
        public float rotateSpeed;
        /// <summary>
        /// Non-null while a spin runs; DORotate ignores calls until WheelIsStopped clears it.
        /// </summary>
        public Coroutine coroutine;

        public void DORotate(Action<WheelPart, List<WheelPart>> callbackCoins)
        {
            if ( coroutine != null ) return ;
            gameObject.SetActive(true);
            coroutine = StartCoroutine(CORotate(callbackCoins));
        }
        private IEnumerator CORotate(Action<WheelPart, List<WheelPart>> callbackCoins)
        {
            for ( int i = 0; i < wheelParts.Count; i++ )
            {
                // Finishes any running slot tweens, such as the From rotation started by the list
                // Init, before spinning.
                wheelParts[i].transform.DOKill(true);
            }
            rotateSpeed = 0;
            int frameCount = 0;
            // Speed rises from 0 to a random peak of 24 to 36 degrees per frame over 0.8 to 1.2
            // seconds, with a haptic tick every tenth tween update.
            DOVirtual.Float(0, 30 * AARandom.RandomRange(0.8f, 1.2f), AARandom.RandomRange(0.8f, 1.2f), (f) => {
                rotateSpeed = f;
                if ( ++frameCount % 10 == 0 )
                {
                    HapticHelper.Selection();
                }                
            })
            .OnComplete(()=>
            {            
                // The slowdown picks a fresh peak, so speed can step at the handover. It then
                // falls linearly to 0 over 2.4 to 3.6 seconds.
                DOVirtual.Float(30 * AARandom.RandomRange(0.8f, 1.2f), 0, 3 * AARandom.RandomRange(0.8f,1.2f),  (f) => {
                    if ( ++frameCount % 10 == 0 )
                    {
                        HapticHelper.Selection();
                    }                    
                    rotateSpeed = f;
                })
                .OnComplete(()=>
                {
                    WheelIsStopped(callbackCoins);
                })
                .SetEase(Ease.Linear);                
            });
            while( true )
            {
                // Rotation is applied per frame, so the total angle turned depends on frame rate.
                transform.parent.Rotate(Vector3.forward, rotateSpeed);
                yield return null;
            }
        }

        private void WheelIsStopped(Action<WheelPart, List<WheelPart>> callbackCoins)
        {
            HapticHelper.Success();
            rotateSpeed = 0;
            StopCoroutine(coroutine);
            coroutine = null;
            // The winner is the slot whose icon is nearest the pin in world space.
            WheelPart wheelPartClosedFromPin =  wheelParts.OrderBy( p=> Vector3.Distance(p.icon.transform.position, pin.transform.position)).First();
            wheelParts.Remove(wheelPartClosedFromPin);
            callbackCoins.Invoke(wheelPartClosedFromPin, wheelParts);
        }
        public void Init(PlayerSkin playerSkin = null)
        {
            wheelParts = GetComponentsInChildren<WheelPart>().ToList();
            rewards = new List<int>();
            if (playerSkin == null)
            {
                rewards.Add(25);
                rewards.Add(50);
                rewards.Add(100);
                rewards.Add(500);
            }
            else {
                rewards.Add(25);
                rewards.Add(25);
                // The -100 entry makes its slot a skin slot, since WheelPart.Init shows the skin
                // for amounts not above zero.
                rewards.Add(-100);
                rewards.Add(100);
            }
            AARandom.Shuffle(rewards);
            // Indexes rewards by slot position, so the wheel needs at most four WheelPart
            // children.
            for ( int i = 0; i < wheelParts.Count; i++ )
            {
                wheelParts[i].Init(rewards[i], playerSkin);
            }
        }
        public void Init(List<WheelPart> _wheelParts)
        {
            wheelParts = GetComponentsInChildren<WheelPart>().ToList();
            // Takes the rotation of the first source slot's parent so that the copied slots line
            // up with where they were.
            transform.rotation = _wheelParts[0].transform.parent.rotation;
            for ( int i = 0; i < _wheelParts.Count; i++ )
            {
                // From makes each slot tween from the source slot's angle to its own angle over
                // three seconds.
                wheelParts[i].transform.DORotate(_wheelParts[i].transform.eulerAngles, 3, RotateMode.FastBeyond360).From();
            }
            rewards = new List<int>();
            for ( int i = 0; i < _wheelParts.Count; i++ )
            {
                rewards.Add(_wheelParts[i].coins);
                wheelParts[i].Init(_wheelParts[i].coins, _wheelParts[i].playerSkin);
            }
        }
    }
}
