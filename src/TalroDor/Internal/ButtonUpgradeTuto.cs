/*
 * Holds animator and parent references; SHOW only activates its GameObject.
 */
using UnityEngine;

namespace TalroDor.Internal{
public class ButtonUpgradeTuto : AAMonoBehaviour
{
	public Animator animator;

	public RectTransform parent;

	public void SHOW()
	{
		base.gameObject.SetActive(value: true);
	}
}
}
