using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace TalroDor.Internal
{
    /// <summary>
    /// Used for level management for other part of the game
    /// </summary>
    [Serializable]
    public class LevelChurn
    {
        [SerializeField]
        public int levelNum;
        [SerializeField]
        public LevelInterface level;
        [SerializeField]
        public float churn;
        [SerializeField]
        public bool updated;

        //  We define the minimum value of the churn for the graph
        // NOTE : Churn go from lower is better to higher is better
        [HideInInspector]
        [SerializeField]
        public int maxAcceptable = 95;

        public LevelChurn(int levelNum, LevelInterface level, float churn)
        {
            this.levelNum = levelNum;
            this.level = level;
            this.churn = churn;
        }

        Color GetCol()
        {
            if (churn <= maxAcceptable)
                return Color.red;
            else
                return Color.green;
        }
    }


    /// <summary>
    /// Level churn is used to be scriptable to create
    /// base game script logic between level
    /// VIEWER for churn rate can also be created
    /// USE FOR TESTING AND DESIGN MANAGMENT NOT IN THE REAL GAME
    /// Convert this SO into a data place in the built prefab
    /// </summary>
    public class ChurnSO : ScriptableObject
    {
        [HideInInspector]
        [SerializeField]
        public List<string> churnStringList;
        [HideInInspector]
        [SerializeField]
        public List<LevelInterface> levels;
        [SerializeField]
        private List<LevelInterface> levelOrdererdByChurn;

        [SerializeField]
        public List<LevelChurn> levelChurnList;
    }
}
