/*
 * Base for pooled effects. Init parents and places the object and, for a non-negative duration,
 * schedules ReturnToPool. Disabling the object kills that pending call so it cannot fire later.
 */
using DG.Tweening;
using UnityEngine;

public class TimedFXPoolObject : PooledPrefabMonobehavior
{
    public Vector3 offset;

    private Tween _killTween;

    public TimedFXPoolObject Init(Transform parent, Vector3 position, float duration)
    {
        transform.SetParent(parent);
        transform.position = position;

        // A negative duration schedules no return at all.
        if (duration >= 0)
            _killTween = DOVirtual.DelayedCall(duration, ReturnToPool);
        return this;
    }

    private void OnDisable()
    {
        if (_killTween != null && _killTween.active)
        {
            _killTween.Kill();
            _killTween = null;
        }
    }
}
