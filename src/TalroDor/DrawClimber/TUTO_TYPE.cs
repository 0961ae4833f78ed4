namespace TalroDor.DrawClimber
{
    /// <summary>Which drawing tutorial DrawingManager shows.</summary>
    public enum TUTO_TYPE
    {
        NORMAL,
        TUNNEL,
        BLOCKED
    }
}
