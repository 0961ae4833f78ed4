/*
 * Run-wide flags of the global-namespace level objects: whether a level key was picked up.
 */
public static class GlobalVariables
{
    public static bool keyAlreadyUnlocked;
}
