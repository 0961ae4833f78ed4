/*
 * Helpers of the AlleRen hub: canvas groups shown or hidden (SUtil's), and the diamond price of the
 * shop's next item: 200 for the first bought, 200 more for each one after.
 */
using UnityEngine;

public static class SloMoUtils
{
    public static void Enable(CanvasGroup cg) => SUtil.EnableCG(cg);

    public static void Disable(CanvasGroup cg) => SUtil.DisableCG(cg);

    public static int GetItemPrice(int index) => 200 * (index + 1);
}
