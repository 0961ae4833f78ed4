/*
 * Concrete IWorldMapLevel component that adds nothing to its base type.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal;

namespace TalroDor.DrawClimber.WorldMap {
    public class WorldMapLevel : IWorldMapLevel
    {
		
	}
}
