/*
 * A GlobalString asset that also carries a Sprite icon.
 */
using UnityEngine;
using TalroDor.Internal;

namespace TalroDor.DrawClimber
{
    public class PortionFeature : GlobalString
    {
        public Sprite icon = null;
    }
}
