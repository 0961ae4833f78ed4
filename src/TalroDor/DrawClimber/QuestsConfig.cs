/*
 * Asset that holds the pool of quests the manager hands out, the number active at once, and the
 * global quest's goal, reward and text.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech.Items;

namespace TalroDor.DrawClimber
{
    [CreateAssetMenu(fileName = "QuestsConfig", menuName = "TalraTia/Quests/Config")]
    public class QuestsConfig : ScriptableObject
    {
        public int GlobalQuestQuantity;
        public Reward GlobalQuestReward;
        public string GlobalQuestText;
        public List<QuestData> Quests;
        public int QuestQuantity; // The displayed quests quantity
    }
}
