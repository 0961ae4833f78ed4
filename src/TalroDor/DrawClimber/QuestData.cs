using UnityEngine;
using TalraTia.Tech.Items;

namespace TalroDor.DrawClimber
{
    [CreateAssetMenu(fileName = "QuestData", menuName = "TalraTia/Quests/Data")]
    public class QuestData : ScriptableObject
    {
        public QuestType Type;
        public float ObjectiveParameter; //conditions ex : 3 lines drawn || total amount of coins harvested
        public float SecondaryParameter; //1 line length  || max winstreak
        public Reward Reward;
        public string QuickText;
        public string LongText;
    }
}
