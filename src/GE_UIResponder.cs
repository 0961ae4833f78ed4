/*
 * At Start, writes m_PackageTitle into the Text on the scene object named "Text Package Title", if
 * that object exists, and opens m_TargetURL when the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GE_UIResponder : MonoBehaviour
{
	public string	m_PackageTitle	=	"-";
	public string	m_TargetURL		=	"www.unity3d.com";

	void Start()
	{
		GameObject lTitleObj	=	GameObject.Find( "Text Package Title" );
		if ( lTitleObj != null )
		{
			lTitleObj.GetComponent<Text>().text		=	m_PackageTitle;
		}
	}

	void Update()
	{
	}

	public void OnButton_AssetName()
	{
		Application.OpenURL( m_TargetURL );
		return;
	}
}
