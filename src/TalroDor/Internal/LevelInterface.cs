/*
 * Level prefab component that adds a single flag marking a bonus level.
 */
using TalroDor.Internal;
using UnityEngine;
using __START__;
namespace TalroDor {
namespace Internal {
	public class LevelInterface : PrefabMonoBehavior {
		[SerializeField] public bool isBonusLevel = false;
	}

}
}
