namespace TalroDor.Internal.Settings
{
    public enum APPSTORE_ACCOUNT
    {
        DALMEVAN
    }

    /// <summary>Texture resolution applied as the quality's master texture limit.</summary>
    public enum TextureGlobalQuality
    {
        FULL_RESOLUTION,
        HALF_RESOLUTION,
        QUARTER_RESOLUTION,
        EIGHTH_RESOLUTION
    }
}
