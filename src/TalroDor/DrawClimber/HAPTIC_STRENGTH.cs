namespace TalroDor.DrawClimber
{
    /// <summary>The haptic a level object plays when the player touches it.</summary>
    public enum HAPTIC_STRENGTH
    {
        NONE,
        SELECTION,
        LIGHT,
        MEDIUM,
        HEAVY
    }
}
