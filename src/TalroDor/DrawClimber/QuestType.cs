/*
 * Names what quests count; with no explicit values, each member's integer follows its order from
 * zero.
 */
namespace TalroDor.DrawClimber
{
    /// <summary>What a quest counts (QuestsManager).</summary>
    public enum QuestType
    {
        DrawXTime,
        DrawXLong,
        DrawXSmall,
        EndXTime,
        WinXTime,
        StayFirstXTime,
        DrawOnlyOnceXTime,
        PlayXMinutes,
        GrabXCoins,
        BreakXArms,
        ComeBackXTime
    }
}
