/*
 * Concrete IWorldMapTheme component that adds nothing to its base type.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using TalroDor.Internal;

namespace TalroDor.DrawClimber.WorldMap {
    public class WorldMapTheme : IWorldMapTheme
    {
		
	}
}
