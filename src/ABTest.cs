/*
 * A ScriptableObject asset of boolean A/B test switches, grouped by test index under inspector
 * headers and created from the AA/___ABTest menu. Every flag defaults to false except
 * XXX_RaceMode_NO_DEATH, which starts true.
 */
using Lean.Localization;
using Lean.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "_____________ColorManager", menuName = "AA/___ABTest")]
public class ABTest : ScriptableObject
{
	public bool showCreativeTestAppButton;

	[Header("A B Test - Indexes - 0")]

	public bool XXX_UNLOCK_SHOP_ITEMS_WITH_RV;
	public bool XXX_CROWD_LEVEL_BONUS;
	public bool XXX_RaceMode_WITH_DEATH;

	[Header("A B Test - Indexes - 8")]
	public bool XXXABT8_EASY_FEVER;
	public bool XXXABT8_NEW_OBSTACLE_TOTAL_FORMULA;
	public bool XXXABT8_LESS_EFFECT;

	[Header("A B Test - Indexes - 14")]
	public bool XXX_Change_Game_Icon_Every_Close;

	[Header("A B Test - Indexes - Not Decided Yet")]

	public bool XXX_RaceMode_NO_DEATH = true;
	public bool XXX_noPauseObstacleJustSloDown;
	public bool XXX_onlyPauseCurrentObstacle;
	public bool XXX_onlyOneDancerAtEnd;
}
