/*
 * Color manager that adds two serialized references, the arm upgrade pack and the spline skin
 * pack.
 */
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber
{
	public class ColorManager : IColorManager
	{
		[SerializeField] public TalroDor.DrawClimber.Upgrade.ArmUpgradePack armUpgrades;
		[SerializeField] public TalroDor.DrawClimber.Upgrade.SplineSkinPack splineSkins;
	}
}
