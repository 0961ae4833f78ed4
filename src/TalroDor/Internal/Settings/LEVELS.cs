/*
 * One named list of level prefabs: the regular levels, the bonus levels mixed in at the manager's
 * frequency, and the order in which the levels came out in game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    [Serializable]
    public class LEVELS
    {
        public List<LevelInterface> levels = new List<LevelInterface>();
        public List<LevelInterface> levelBonus = new List<LevelInterface>();
        public List<LevelInGame> REAL_LEVEL_LIST_IN_GAME = new List<LevelInGame>();
    }

    [Serializable]
    public class LevelInGame
    {
        public LevelInterface level;
    }
}
