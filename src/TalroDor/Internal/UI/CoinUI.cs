/*
 * A pooled UI coin of the reward flight. DOScale pops it in at the start (scattered around it
 * unless forceStartPos), DOMove flies it to the coin counter; each calls back when done, and the
 * coin goes back to its pool on arrival. The index staggers the coins.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class CoinUI : PooledPrefabMonobehavior
    {
        [SerializeField] float spawnRadius = 150f;
        [SerializeField] float scaleDuration = 0.2f;
        [SerializeField] float moveDuration = 0.5f;
        [SerializeField] float stagger = 0.03f;

        public void DOScale(RectTransform startT, RectTransform targetT, int index, System.Action callback, bool forceStartPos)
        {
            Vector3 position = startT.position;
            if (!forceStartPos)
            {
                Vector2 offset = Random.insideUnitCircle * spawnRadius;
                position += new Vector3(offset.x, offset.y, 0f);
            }

            transform.position = position;
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, scaleDuration).SetDelay(index * stagger).SetUpdate(true).OnComplete(() => callback?.Invoke());
        }

        public void DOMove(RectTransform startT, RectTransform targetT, int index, System.Action callback)
        {
            transform.DOMove(targetT.position, moveDuration).SetDelay(index * stagger).SetUpdate(true).OnComplete(() =>
            {
                callback?.Invoke();
                ReturnToPool();
            });
        }
    }
}
