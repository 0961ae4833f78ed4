/*
 * Looks up a display string in the I2 Localization terms. It returns the translation when the
 * lookup finds one and otherwise hands the input back unchanged.
 */
using I2.Loc;
using UnityEngine;
using TalraTia.Tech;
using TalroDor.Internal.Settings;
namespace TalroDor.Internal.Localization
{
    public static class AALocalizationManager
    {
        static string translation = "";

        static bool isEnglishLangage = false;

        public static string Translate(string s)
        {
            if (isEnglishLangage)
                return s;


            translation = "";
            if (LocalizationManager.TryGetTranslation(s, out translation))
            {
                return translation;
            }
            else
            {
                return s;
            }
        }

    }
}
