/*
 * Raises OnEnter or OnExit when a collider whose tag exactly matches an entry of TriggerTags
 * enters or leaves this object's trigger.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class Trigger : MonoBehaviour
{
	public string[] TriggerTags;
	public UnityEvent OnEnter;
	public UnityEvent OnExit;

	void OnTriggerEnter(Collider other)
	{
		if (CheckForTriggerTag(TriggerTags, other.tag))
		{
			OnEnter?.Invoke();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (CheckForTriggerTag(TriggerTags, other.tag))
		{
			OnExit?.Invoke();
		}
	}

	static bool CheckForTriggerTag(string[] triggerTags, string tag)
	{
		// Linear scan using case-sensitive string equality. An empty TriggerTags never matches,
		// and a null one throws.
		for (int i = 0; i < triggerTags.Length; i++)
		{
			if (triggerTags[i] == tag)
			{
				return true;
			}
		}
		return false;
	}
}
