/*
 * Choices of progress display: NOTHING, a bar, a bar with an icon, or grids.
 */
namespace TalroDor.Internal.Settings.UI
{
    public enum PROGRESSION_BAR_TYPE
    {
        NOTHING,
        BAR,
        BAR_ICON,
        GRIDS
    }
}
