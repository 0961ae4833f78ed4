namespace TalroDor.DrawClimber
{
    /// <summary>Tags the level objects compare colliders with.</summary>
    public static class TagNames
    {
        public const string PLAYER = "Player";
    }
}
