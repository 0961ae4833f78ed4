namespace TalroDor.DrawClimber
{
    /// <summary>The order in which a list of prefabs is laid along a spline.</summary>
    public enum PREFAB_MODE
    {
        ORDER,
        YOYO,
        RANDOM,
        STARTEND
    }
}
