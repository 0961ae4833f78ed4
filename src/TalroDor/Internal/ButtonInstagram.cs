/*
 * Opens a fixed web page in the browser when clicked.
 */
using UnityEngine;

namespace TalroDor.Internal
{
	public class ButtonInstagram : GridTopLeftElement
	{
		public void OnClicked()
		{
			Application.OpenURL("https://www.instagram.com/examplestudio/");
		}
	}
}
