namespace TalroDor.DrawClimber
{
    /// <summary>The kind of legs the opponent draws on a portion (LevelPortion).</summary>
    public enum ARMS_OPPONENT_ENUM
    {
    }
}
