/*
 * Picks which level to play from named level lists and mixes in bonus levels at a fixed interval.
 * dicLevels holds each list under a name. GetLevel turns the one-based level number into an index
 * and shifts it when it runs past the list and restartListAtLevel is set. It then reads either the
 * bonus list or the regular list. INIT registers the instance and, when noBonusLevel is set, drops
 * levels flagged as bonus from every list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    [System.Serializable]
    public class DicLEVELS : UnitySerializedDictionary<string, LEVELS>
    {
    }
    
    [System.Serializable]
    public class LevelManagerInterface :  SOSingleton<LevelManagerInterface>
    {
      [SerializeField] public DicLEVELS dicLevels = new DicLEVELS();

        [SerializeField] private int restartListAtLevel = -1;

        [SerializeField] private GlobalInt levelBonusFrequency;

        [SerializeField] private GlobalInt newItemFrequency;

        [SerializeField] private bool noBonusLevel;

        [ContextMenu("INIT")]
        public override void INIT()
        {
            _instance = this;
            
            if (noBonusLevel)
            {
                foreach (var item in dicLevels)
                {
                    item.Value.levels = item.Value.levels.Where(p => p.isBonusLevel == false).ToList();
                }
            }
        }

        static bool isPlaying => Application.isPlaying;
        
        public List<LevelInterface> GetRealLevelListInGame()
        {
            List<LevelInterface> output = new List<LevelInterface>();
            // Reads the list stored under this exact key and returns only each item's level.
            foreach (var item in dicLevels["LEVEL MANAGER v1"].REAL_LEVEL_LIST_IN_GAME)
            {
                output.Add(item.level);
            }
            return output;
        }
        
        public List<LevelInterface> GetRealLevelListInGame2()
        {
            List<LevelInterface> output = new List<LevelInterface>();
            foreach (var item in dicLevels["LEVEL MANAGER v2"].REAL_LEVEL_LIST_IN_GAME)
            {
                output.Add(item.level);
            }
            return output;
        }
        
        private static Color GetButtonColor()
        {
            return Color.black;
        }

        /// <summary>
        /// Updated only in play mode, so edit-mode lookups leave it untouched.
        /// </summary>
        public LevelInterface lastLevelPlayed;
        public virtual LevelInterface GetLevel(int currentLevel, string levelListName)
        {
            LEVELS currentLevels = dicLevels[levelListName];
            
            currentLevel--;

            // Example: with 10 levels and restartListAtLevel 3, level 12 becomes index 11, which
            // is past the end, so it moves to 11 + 2 = 13. A value of 0 or less turns this shift
            // off.
            if (currentLevel >= currentLevels.levels.Count && restartListAtLevel > 0)
            {
                currentLevel += restartListAtLevel - 1;
            }
            
            LevelInterface level = null;

            if (Application.isPlaying == false)
            {
                // Edit mode always uses the bonus pattern, even when levelBonus is empty. With
                // frequency 5, index 4 gives 4 % 5 == 4 and so bonus index 4 / 5 = 0. Index 5
                // gives regular index 5 - 1 = 4, because one bonus slot came before it.
                if (currentLevel % levelBonusFrequency.value == levelBonusFrequency.value - 1)
                {
                    level = SUtil.Get(currentLevels.levelBonus, currentLevel / levelBonusFrequency.value);
                }
                else
                {
                    level = SUtil.Get(currentLevels.levels, currentLevel - (currentLevel / levelBonusFrequency.value));
                }
            }
            else
            {
                // In play mode the bonus pattern applies only when bonus levels exist; otherwise
                // the index goes straight into the regular list.
                if (currentLevels.levelBonus != null && currentLevels.levelBonus.Count > 0)
                {
                    
                    if (currentLevel % levelBonusFrequency.value == levelBonusFrequency.value - 1)
                    {
                        level = SUtil.Get(currentLevels.levelBonus, currentLevel / levelBonusFrequency.value);
                    }
                    else
                    {
                        level = SUtil.Get(currentLevels.levels, currentLevel - (currentLevel / levelBonusFrequency.value));
                    }
                }
                else
                {
                    level = SUtil.Get(currentLevels.levels, currentLevel);
                }

                lastLevelPlayed = level;
            }

            return level;
        }

        public virtual void ValidateLevels()
        {
            levelsIsOk();
        }
        
        public virtual bool levelsIsOk()
        {
            return true;
        }
        
    }
}
