/*
 * Trigger at the finish that records, once per racer, whether that racer crossed before the other.
 * It raises an event with true for the player and false for the opponent. The first entry is
 * decided by the other racer's hasEnteredFinishingLine flag.
 */
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class FinishingLine : AAMonoBehaviour
    {
        [SerializeField] private AAGameEventBool enteringFinishLine;
        
        private void Awake()
        {
            transform = gameObject.transform;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                //check if player has ever entered finish line
                PlayerBase ply = other.gameObject.GetComponentInParent<PlayerBase>();
                // Later entries by the same racer, for example from another of its colliders, are
                // ignored.
                if (ply.hasEnteredFinishingLine) return;
                
                //finishing line first time entry for current player
                ply.hasEnteredFinishingLine = true;
                
                if (ply.GetIsPlayer())
                {
                    // A player racing alone always finishes first.
                    if (!GameManager.instance.opponent)
                    {
                        ply.finishedFirst = true;
                    }
                    else
                    {
                        // If the opponent crossed first, its flag is already set, so the player
                        // gets false; crossing first gives true.
                        ply.finishedFirst = !GameManager.instance.opponent.hasEnteredFinishingLine;
                    }
                    enteringFinishLine.Raise(true);
                }
                else
                {
                    // If the opponent crosses first, the player's flag is still unset and the
                    // opponent's finishedFirst becomes true.
                    ply.finishedFirst = !GameManager.instance.player.hasEnteredFinishingLine;
                    enteringFinishLine.Raise(false);
                }
            }
        }
    }
}
