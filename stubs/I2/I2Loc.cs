// Stand-in for I2 Localization: no language source is loaded, so no term has a translation and
// callers fall back to the source text. GoogleTranslation's case helpers do their real work.
using System.Globalization;

namespace I2.Loc
{
    public static partial class LocalizationManager
    {
        public static bool TryGetTranslation(string Term, out string Translation)
        {
            Translation = null;
            return false;
        }
    }

    public partial class Localize
    {
        public enum TermModification { DontModify, ToUpper, ToLower, ToUpperFirst, ToTitle }
    }

    public static partial class GoogleTranslation
    {
        public static string UppercaseFirst(string s) =>
            string.IsNullOrEmpty(s) ? s : char.ToUpper(s[0]) + s.Substring(1).ToLower();

        public static string TitleCase(string s) =>
            string.IsNullOrEmpty(s) ? s : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLower());
    }
}
