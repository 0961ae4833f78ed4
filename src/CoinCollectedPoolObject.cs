/*
 * Pooled coin-pickup effect. Each enable resets the scale and builds a rise-and-pop tween
 * sequence, while Update keeps the coin spinning.
 */
using TalroDor.Internal;
using TalroDor.Internal.Utils;
using DG.Tweening;
using UnityEngine;

public class CoinCollectedPoolObject : TimedFXPoolObject
{
    private Sequence _onCollectFX;

    private void OnEnable()
    {
        transform.localScale = Vector3.one;

        _onCollectFX = DOTween.Sequence();
        // Both move targets use the localPosition.y read here. The coin goes up 6 over 0.3s, drops
        // back to +5 by 0.4s, scales to 1.1 by 0.5s and reaches zero by 0.6s.
        _onCollectFX.Insert(0, transform.DOLocalMoveY(transform.localPosition.y + 6, 0.3f));
        _onCollectFX.Insert(0.3f, transform.DOLocalMoveY(transform.localPosition.y + 5, 0.1f));
        _onCollectFX.Insert(.4f, transform.DOScale(Vector3.one * 1.1f, 0.1f));
        _onCollectFX.Insert(.5f, transform.DOScale(Vector3.zero, 0.1f));
    }

    private void Update()
    {
        // Time.time % 1 sweeps from 0 to 1 each second, giving 720 degrees per second. At
        // Time.time 2.25 the angle is 180, and the wrap from 720 to 0 shows no jump.
        transform.localEulerAngles = new Vector3(0, 720, 0) * (Time.time % 1);
    }
}
