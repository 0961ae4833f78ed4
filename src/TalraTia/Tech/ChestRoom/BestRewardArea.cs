/*
 * Displays the best reward by setting a UI Image's sprite and its tint color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.ChestRoom
{
    public class BestRewardArea : MonoBehaviour
    {
        public Image image;

        public void SetUp(Sprite _sprite, Color _color)
        {
            image.sprite = _sprite;
            image.color = _color;
        }
    }
}
