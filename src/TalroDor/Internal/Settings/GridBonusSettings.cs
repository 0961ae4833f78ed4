/*
 * Whether the grid of steps to the bonus level shows, and its colours. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    [CreateAssetMenu(fileName = "GridBonusSettings", menuName = "AA/GridBonusSettings")]
    public class GridBonusSettings : SOSingleton<GridBonusSettings>
    {
        public bool showGridBonus = true;
        public Color colorOutlines = Color.white;
        public Color colorInner = Color.white;
        public Color colorLastIcon = Color.yellow;

        public override void INIT()
        {
            _instance = this;
        }
    }
}
