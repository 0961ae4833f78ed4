/*
 * The run's shared values that the AlleRen hub reads and writes. A static class of the global
 * namespace: TalroDor.DrawClimber code keeps binding its own GlobalVariables asset class.
 * The level is CurrentLevel's and the level's earned coins are the coin HUD's (TalroDor RewardManager).
 */
using TalroDor.Internal.Settings;

public static class GlobalVariables
{
    public static bool blockTouchInGame;
    public static bool onSuccess;
    public static bool keyAlreadyUnlocked;

    public static int currentLevel => CurrentLevel.instance.currentLevel;

    public static int earnedCoins
    {
        get => TalroDor.Internal.UI.RewardManager.instance.coinsEarned;
        set => TalroDor.Internal.UI.RewardManager.instance.coinsEarned = value;
    }
}
