using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AlleRen.Reward
{
    /// <summary>The wheel's "you earned" label with the diamonds won.</summary>
    public class WheelOfFortuneYouEarned : MonoBehaviour
    {
        public TextMeshProUGUI text;
    }

    /// <summary>The wheel's "you unlocked a skin" label with the skin's icon.</summary>
    public class WheelOfFortuneYouUnlockedASkin : MonoBehaviour
    {
        public Image image;
    }
}
