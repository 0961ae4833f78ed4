/*
 * Declares an empty component whose script also runs in edit mode.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
	[ExecuteInEditMode]
	public class LevelVariantCreationTool : MonoBehaviour
	{
	}
}
