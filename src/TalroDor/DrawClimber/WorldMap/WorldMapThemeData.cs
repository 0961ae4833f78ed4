/*
 * Concrete IWorldMapThemeData asset type that can be created from Unity's Create menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal;

namespace TalroDor.DrawClimber.WorldMap {
    [CreateAssetMenu]
    public class WorldMapThemeData : IWorldMapThemeData {}
}
