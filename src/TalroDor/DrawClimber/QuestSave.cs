/*
 * Serializable quest progress stored as JSON: a global counter, the next quest index, and
 * per-quest states that keep an index into the config list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [Serializable]
    public class QuestsSave
    {
        public int GlobalQuestProgress;

        public int CurrentQuestIndex;
        public List<QuestState> CurrentQuests = new List<QuestState>();
    }

    [Serializable]
    public class QuestState
    {
        /// <summary>
        /// Not written to JSON; must be set from DataIndex after loading before IsCompleted is
        /// read.
        /// </summary>
        [NonSerialized]
        public QuestData Data;
        public int DataIndex;
        public float Progress;

        public bool IsCompleted
        {
            get
            {
                return Progress >= Data.ObjectiveParameter;
            }
        }
    }
}
