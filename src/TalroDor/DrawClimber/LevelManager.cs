/*
 * ScriptableObject asset, created from the AA/LevelManager menu, whose GetLevel defers to the base
 * class; it adds a serialized list of level portion prefabs.
 */
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.RoomLevel;
using TalraTia.Tech;

namespace TalroDor.DrawClimber
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "_____________LevelManager", menuName = "AA/LevelManager")]
    public class LevelManager : LevelManagerInterface
    {
        /// <summary>
        /// The shared singleton is cast down, so this throws InvalidCastException if that singleton
        /// is another subclass.
        /// </summary>
        public static new LevelManager instance => (LevelManager)SOSingleton<LevelManagerInterface>.instance;
        [SerializeField]
        public List<LevelPortion> ABT_102_listLevelPlusLong = new List<LevelPortion>();

        public override LevelInterface GetLevel(int currentLevel,string levelListName)
        {
            return base.GetLevel(currentLevel,levelListName);
        }


    }
}
