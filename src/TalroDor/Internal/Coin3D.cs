/*
 * A pooled coin spins while enabled and, when picked or collected, raises its collect event, plays
 * a medium haptic, spawns floating "+1" text at its position and returns to the pool. The
 * isCollected flag lets collection happen only once per spawn. OnSpawned and OnDisable clear the
 * flag so a reused coin can be collected again.
 */
using DG.Tweening;
using UnityEngine;
using TalroDor.Internal.SOEvent;
using TalroDor.DrawClimber;

namespace TalroDor.Internal
{
    public class Coin3D : RewardPrefab
    {
        bool isCollected;
        public GameObject particlesGO;
        public AAGameEvent onCollectCoinEvent;
        [HideInInspector] Tweener tween;
        Sequence sequence;

        public override void OnSpawned()
        {
            isCollected = false;
            base.OnSpawned();
            gameObject.SetActive(true);
            // Detaches the coin from any parent while keeping its world position, so it stays put
            // if the object it was spawned under moves.
            transform.SetParent(null, true);
        }
        public override void OnPicked()
        {
            OnCollect();
        }

        public override void OnCollect(int index = 0, System.Action callback = null)
        {
            if (isCollected)
            {
                return;
            }
            isCollected = true;
            onCollectCoinEvent.Raise();
            HapticHelper.MediumImpact();
            AAPoolManager.instance.SpawnTextInGame("+1", transform.position, Quaternion.identity);
            ReturnToPool();
        }
        public void StartRotation()
        {
            transform.rotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            // A relative full turn per second, looped incrementally with -1, spins the coin
            // forever until OnDisable kills the tween.
            transform.DOLocalRotate(360 * Vector3.up, 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        }

        
        void OnEnable()
        {
            StartRotation();
            particlesGO.gameObject.SetActive(false);
        }
        void OnDisable()
        {
            // Killing the spin here keeps a reused coin from stacking a second rotation tween when
            // OnEnable starts a new one.
            transform.DOKill();
            isCollected = false;
        }

        void DestroyCoin()
        {
            onCollectCoinEvent.Raise();
            transform.DOKill();
            sequence?.Kill();
            ReturnToPool();
        }

    }
}
