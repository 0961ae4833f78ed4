/*
 * Sprite lists, one per race event; the smiley manager picks one entry at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [CreateAssetMenu(fileName = "Smiley", menuName = "TalraTia/Items/Item/Smiley")]
    public class SmileyConfig : ScriptableObject
    {
        public List<Sprite> OpponentGetFirstSmileys;
        public List<Sprite> PlayerGetFirstSmileys;
        public List<Sprite> GameStartedSmileys;
    }
}
