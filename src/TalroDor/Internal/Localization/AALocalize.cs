/*
 * On Start, translates the text already in a TextMeshPro component through AALocalizationManager,
 * applies the chosen I2 case change, and writes the result back once.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace TalroDor.Internal.Localization
{
    public class AALocalize : MonoBehaviour
    {
        public TMP_Text text;

        public I2.Loc.Localize.TermModification termModification;
        void Start()
        {
            // Without an assigned text component there is nothing to localize, so the component
            // does nothing.
            if (text == null)
                return;

            string s = AALocalizationManager.Translate(text.text);
            // Any other TermModification value leaves the translated string as it is; ToUpper on
            // "Start game" gives "START GAME".
            switch (termModification)
            {
                case I2.Loc.Localize.TermModification.ToUpper:
                    {
                        s = s.ToUpper();
                        break;
                    }
                case I2.Loc.Localize.TermModification.ToLower:
                    {
                        s = s.ToLower();
                        break;
                    }
                case I2.Loc.Localize.TermModification.ToUpperFirst:
                    {
                        s = GoogleTranslation.UppercaseFirst(s);
                        break;
                    }
                case I2.Loc.Localize.TermModification.ToTitle:
                    {
                        s = GoogleTranslation.TitleCase(s);
                        break;
                    }
                default:
                    break;
            }
            text.SetText(s);
        }
    }
}
