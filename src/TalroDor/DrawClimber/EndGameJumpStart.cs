/*
 * Calls EndGameJump.DoJump when a player-tagged collider enters; repeat calls are ignored by
 * DoJump itself.
 */
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameJumpStart : MonoBehaviour
    {
        public EndGameJump EndGameJump;
        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag(TagNames.PLAYER))
            {
                EndGameJump.DoJump();
            }
        }
    }
}
