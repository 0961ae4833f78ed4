/*
 * Describes one upgrade: its price formula, its stored level capped at 100, a flag saved under the
 * upgrade name, and the value for a level, taken from a curve if set or from a power formula.
 */
using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [CreateAssetMenu(fileName = "IncrementalPanelConfig", menuName = "AA/IncrementalPanelConfig")]
    public class IncrementalPanelConfig : ScriptableObject
    {
        public GlobalString NAME;
        public int price0 = 20;
        public int priceBase = 20;
        public float priceMult = 1.50f;
        public GlobalAnimationCurved animCurved;

        [SerializeField] private protected GlobalPlayerPrefsInt level;
        public bool alreadyUpdatedOneTime
        {
            // The saved key is derived from NAME.value, so two configs sharing a name share the
            // flag.
            get { return PlayerPrefsX.GetBool(NAME.value + "_alreadyUpdatedOneTime"); }
            set { PlayerPrefsX.SetBool(NAME.value + "_alreadyUpdatedOneTime", value); }
        }
        
        public int Level
        {
            get
            {
                // Values above 100 are clamped on both read and write, and the clamp is stored
                // back.
                if (level.value > 100) level.value = 100;
                return level.value;
            }
            set
            {
                level.value = value;
                if (level.value > 100) level.value = 100;
            }
        }

        public float GetValuePourcentForLevel(int level)
        {
            // The curve result is clamped to 0 to 1; without a curve the result grows unbounded,
            // e.g. level 4 gives 4^1.5 = 8.
            if(animCurved != null) return Mathf.Clamp01(animCurved.value.Evaluate(level));
            return Mathf.Pow(level, 1.5f);
        }

        public GlobalFloat VALUE_TO_USE;
        public bool AVAILABLE_SOON;

        public int GetPrice(int _level)
        {
            // With the defaults this is 20 + 30 + 20 × level, e.g. level 0 costs 50 and level 2
            // costs 90.
            return price0 + (int)(priceBase * priceMult + _level * 20);
        }

    }
}
