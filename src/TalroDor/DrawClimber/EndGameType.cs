namespace TalroDor.DrawClimber
{
    /// <summary>How a level ends past the finishing line (EndGameSelector).</summary>
    public enum EndGameType
    {
        Default = 0,
        Chest,
        Jump,
        Podium
    }
}
