/*
 * Picks one ending type in Awake and enables only the matching ending object; the choice comes
 * from the A/B test flags, with Default used when the handler is not initialised or no flag is
 * set.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameSelector : MonoBehaviour
    {
        public GameObject DefaultWall;
        public GameObject DefaultArrivalLine;

        public GameObject ChestEndGame;
        public GameObject JumpEndGame;
        public GameObject PodiumEndGame;

        private EndGameType _endGameType;
        public EndGameType EndGameType => _endGameType;

        void Awake()
        {
            _endGameType = GetCurrentEnding();
            
            DefaultWall.SetActive(_endGameType == EndGameType.Default);
            // The default arrival line stays on for every ending but Jump.
            DefaultArrivalLine.SetActive(_endGameType != EndGameType.Jump);
            
            
            if (ChestEndGame != null)
            {
                ChestEndGame.SetActive(_endGameType == EndGameType.Chest);
            }
            if (JumpEndGame != null)
            {
                JumpEndGame.SetActive(_endGameType == EndGameType.Jump);
            }
            if (PodiumEndGame != null)
            {
                PodiumEndGame.SetActive(_endGameType == EndGameType.Podium);
            }
        }

        public static EndGameType GetCurrentEnding()
        {
            if (!ABTestHandler.isInit)
            {
                return EndGameType.Default;
            }
            
            if (ABTestHandler.instance.ENDGAME_ALL)
            {
                // Cycles the level through enum values 1 to 3; e.g. level 5 gives 5 % 3 + 1 = 3.
                return (EndGameType)(TalroDor.Internal.Settings.SOSingleton<TalroDor.Internal.Settings.CurrentLevel>.instance.currentLevel % 3 + 1);
            }

            // The first flag set wins, in the order chest, jump, podium.
            if (ABTestHandler.instance.ENDGAME_CHEST)
            {
                return EndGameType.Chest;
            }
            if (ABTestHandler.instance.ENDGAME_JUMP)
            {
                return EndGameType.Jump;
            }
            if (ABTestHandler.instance.ENDGAME_PODIUM)
            {
                return EndGameType.Podium;
            }

            return EndGameType.Default;
        }
    }
}
