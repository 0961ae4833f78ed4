/*
 * Extension methods that map each MoPub.MaxAdSize to a width and height, called as adSize.Width()
 * and adSize.Height(). Fixed sizes return the numbers in their names. Screen-width sizes compute
 * their width from the display. Unlisted values fall back to 300 by 50.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AdSizeMapping
{
    public static float Width(this MoPub.MaxAdSize adSize)
    {
        switch (adSize)
        {
            case MoPub.MaxAdSize.Width300Height50:
            case MoPub.MaxAdSize.Width300Height250:
                return 300;
            case MoPub.MaxAdSize.Width320Height50:
                return 320;
            case MoPub.MaxAdSize.Width336Height280:
                return 336;
            case MoPub.MaxAdSize.Width468Height60:
                return 468;
            case MoPub.MaxAdSize.Width728Height90:
                return 728;
            case MoPub.MaxAdSize.Width970Height90:
            case MoPub.MaxAdSize.Width970Height250:
                return 970;
            case MoPub.MaxAdSize.ScreenWidthHeight50:
            case MoPub.MaxAdSize.ScreenWidthHeight90:
            case MoPub.MaxAdSize.ScreenWidthHeight250:
            case MoPub.MaxAdSize.ScreenWidthHeight280:
                // Dividing pixel width by dpi/160 turns it into density-independent units: 1080 px
                // at 480 dpi gives 1080/3 = 360.
                return Screen.dpi > 0 ? Screen.width / (Screen.dpi / 160) : Screen.width;
            default:
                return 300;
        }
    }

    /// <summary>
    /// Height depends only on each name's height part, so screen-width variants share heights with
    /// the fixed sizes.
    /// </summary>
    public static float Height(this MoPub.MaxAdSize adSize)
    {
        switch (adSize)
        {
            case MoPub.MaxAdSize.Width300Height50:
            case MoPub.MaxAdSize.Width320Height50:
            case MoPub.MaxAdSize.ScreenWidthHeight50:
                return 50;
            case MoPub.MaxAdSize.Width468Height60:
                return 60;
            case MoPub.MaxAdSize.Width728Height90:
            case MoPub.MaxAdSize.Width970Height90:
            case MoPub.MaxAdSize.ScreenWidthHeight90:
                return 90;
            case MoPub.MaxAdSize.Width300Height250:
            case MoPub.MaxAdSize.Width970Height250:
            case MoPub.MaxAdSize.ScreenWidthHeight250:
                return 250;
            case MoPub.MaxAdSize.Width336Height280:
            case MoPub.MaxAdSize.ScreenWidthHeight280:
                return 280;
            default:
                return 50;
        }
    }
}
