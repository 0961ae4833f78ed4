/*
 * Set by the aspect-ratio debug trigger before it reloads the first scene.
 */
public static partial class SUtil
{
    public static bool enableAspectRatioUtility;
}
