/*
 * While enabled, pulses its object between its starting scale and a size 10% larger, taking 0.3 s
 * each way. When disabled it stops the tween and puts the starting scale back.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonAnimationScale : MonoBehaviour
{
    public Vector3 scale;
    public Tweener tweener;

    private void Awake()
    {
        scale = transform.localScale;
    }

    private void OnEnable()
    {
        tweener = transform.DOScale(scale * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
            transform.localScale = scale;
        }
    }
}
