/*
 * The AlleRen hub's game events. OnLevelCompleted listens to the game's level-completed SO event
 * and raises onLevelSuccess for a won level.
 */
using UnityEngine.Events;

public static class SloMoEvents
{
    public static UnityEvent<bool> onOpenCloseShop = new UnityEvent<bool>();
    public static UnityEvent onLevelSuccess = new UnityEvent();
    public static UnityEvent onUnlockSkin = new UnityEvent();
    public static UnityEvent onUnlockChoreography = new UnityEvent();

    public static void OnLevelCompleted(int level, bool success, int score)
    {
        if (success) onLevelSuccess.Invoke();
    }
}
