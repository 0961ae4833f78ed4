/*
 * Data holder for the munition panel, creatable from the asset menu: item prefab, fill style, step
 * reward and pool size (default 20).
 */
using UnityEngine;

namespace TalroDor.Internal{
[CreateAssetMenu]
public class PanelMunitionSettings : ScriptableObject
{
	public bool usePanelMunition;

	public MunitionItem itemPrefab;

	public bool isFillImage;

	public int newMunitionWhenStepCompleted;

	public int poolCount = 20;
}
}
