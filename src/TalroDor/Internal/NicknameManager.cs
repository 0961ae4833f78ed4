/*
 * Persistent object that fills the shared nicknames list and hands it to Nickname. Start rebuilds
 * the list when the stored first-time flag reads true, then assigns it to Nickname.nicknames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal{
public class NicknameManager : AAMonoBehaviour
{
	public GlobalListString nicknames;

	private void Awake()
	{
		// Keeps this object alive across scene loads.
		Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		PlayerPrefsX.SetBool("NicknameManager_FirsTime", true);
		if (PlayerPrefsX.GetBool("NicknameManager_FirsTime", true))
		{
			PlayerPrefsX.SetBool("NicknameManager_FirsTime", false);
			InitListAllNicknames();
		}
		Nickname.nicknames = nicknames;
	}

	/// <summary>
	/// Replaces any previous list; the custom names are copied in twice, once after each
	/// AARandom.Shuffle of the working list, so each custom name appears exactly twice.
	/// </summary>
	private void InitListAllNicknames()
	{
		nicknames.value = new List<string>();
		List<string> list = new List<string>();
		string[] customs = Nickname.customs1;
		foreach (string item in customs)
		{
			list.Add(item);
		}
		AARandom.Shuffle(list);
		foreach (string item2 in list)
		{
			nicknames.value.Add(item2);
		}
		AARandom.Shuffle(list);
		foreach (string item3 in list)
		{
			nicknames.value.Add(item3);
		}
	}
}
}
