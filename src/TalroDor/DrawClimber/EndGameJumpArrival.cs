/*
 * Represents one landing block of the jump ending: Init, called by EndGameJump.Awake, stores the
 * block's coin value and colours and writes a label with an inline coin sprite. When a
 * first-finishing player touches it, the block reports its value back, switches to the active
 * colour and turns on its effects.
 */
using System.Collections.Generic;
using TalroDor.Internal;
using TMPro;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameJumpArrival : MonoBehaviour
    {
        public TextMeshPro CoinText;
        public List<GameObject> ReachedFX;
        public MeshRenderer BlocRenderer;

        private EndGameJump _endGameJump;
        private Color _colorInactive;
        private Color _colorActive;
        private int _coinValue;

        public void Init(EndGameJump endGameJump, int coinValue, Color colorInactive, Color colorActive)
        {
            _endGameJump = endGameJump;
            _coinValue = coinValue;
            _colorActive = colorActive;
            _colorInactive = colorInactive;

            CoinText.text = coinValue.ToString() + "  <sprite=\"CoinUI\" index=0>";
            // Setting material.color gives this renderer its own material instance, so blocks can
            // be coloured independently.
            BlocRenderer.material.color = _colorInactive;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag(TagNames.PLAYER))
            {
                // The lookup starts from the collider's parent, so the player's tagged collider
                // must not be a root object.
                PlayerBase player = other.transform.parent.GetComponentInParent<PlayerBase>();
                if (player != null && _endGameJump != null)
                {
                    // Each block entered lights up and reports again, so the value EndGameJump
                    // keeps is from the most recent block touched.
                    if (player.finishedFirst)
                    {
                        _endGameJump.OnArrival(_coinValue);
                        BlocRenderer.material.color = _colorActive;
                        foreach (var fx in ReachedFX)
                        {
                            fx.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
