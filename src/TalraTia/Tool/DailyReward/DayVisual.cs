/*
 * Fills a day tile's label and number texts and tints its background on the current day. Every
 * overload ends in the string/string version, and the label defaults to "Day". Any text or image
 * left unassigned is skipped.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tool.DailyReward {
    public class DayVisual : MonoBehaviour {
        public TextMeshProUGUI text;
        public TextMeshProUGUI number;

        public Image background;
        public Color activatedColor;

        public void UpdateVisual(int _number, bool _isCurrentDay) {
            UpdateVisual($"Day", _number, _isCurrentDay);
        }

        public void UpdateVisual(string _number, bool _isCurrentDay) {
            UpdateVisual($"Day", _number, _isCurrentDay);
        }

        public void UpdateVisual(string _text, int _number, bool _isCurrentDay) {
            UpdateVisual(_text, _number.ToString(), _isCurrentDay);
        }

        public void UpdateVisual(string _text, string _number, bool _isCurrentDay) {
            // Only the current day changes the background; other calls leave it as it is.
            if (_isCurrentDay && background != null) {
                background.color = activatedColor;
            }

            if (text != null) {
                text.text = _text;
            }

            if (number != null) {
                number.text = _number;
            }
        }
    }
}
