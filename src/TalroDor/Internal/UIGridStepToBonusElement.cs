/*
 * Holds the image and text references for one grid-step bonus entry, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TalroDor.Internal
{
    public class UIGridStepToBonusElement : AAMonoBehaviour
    {
        public Image imageIconBonus;
        public TextMeshProUGUI textBonus;
        public Image outline;
        public Image inner;
        public Image iconCurrentPosition;
        public Image iconValidatedLevel;
    }
}
