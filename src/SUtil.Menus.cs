/*
 * Shared helpers that the menus call: uniform scale, an x scale set and then tweened (after an
 * optional delay), a component's RectTransform, a canvas group set to given values or faded out
 * (input off at once, the callback when it is hidden), and the
 * ranking progress (cumulated score before and after the last level, rank reached).
 */
using DG.Tweening;
using UnityEngine;

public static partial class SUtil
{
    public static int cumulatedScore, cumulatedScore_previous, currentRanking;

    public static void EnableCG(CanvasGroup cg, float alpha, bool interactable, bool blocksRaycasts)
    {
        cg.alpha = alpha;
        cg.interactable = interactable;
        cg.blocksRaycasts = blocksRaycasts;
    }

    public static void DisableCGWithAnim(this CanvasGroup cg, float duration, TweenCallback onDone)
    {
        cg.interactable = false;
        cg.blocksRaycasts = false;
        cg.DOKill();
        cg.DOFade(0f, duration).OnComplete(onDone);
    }

    public static void SetScale(Transform t, float s)
    {
        t.localScale = Vector3.one * s;
    }

    public static void SetAndDoScaleX(Transform t, float from, float to, float duration, float delay = 0f)
    {
        t.DOKill();
        t.localScale = new Vector3(from, t.localScale.y, t.localScale.z);
        t.DOScaleX(to, duration).SetDelay(delay);
    }

    public static RectTransform rectTransform(this Component c)
    {
        return c.transform as RectTransform;
    }
}
