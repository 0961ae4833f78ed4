/*
 * Base camera-parent component that holds the main camera and four shared screen-size values. Its
 * game lifecycle and button hooks do nothing by default, so subclasses override only the ones they
 * need.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;
using PJ_EasySurvey;
namespace TalroDor {
namespace Internal {
	public class IMainCameraParent : AAMonoBehaviour {
		public Camera mainCamera;
		[SerializeField] private protected GlobalFloat screenWidth;
		[SerializeField] private protected GlobalFloat screenHeight;
		[SerializeField] private protected GlobalFloat screenRatioWidthHeight;
		[SerializeField] private protected GlobalFloat screenRatioHeightWidth;

		public virtual void OnGameManagerStarted()
		{
		}
		public virtual void OnGameHasStarted(bool isStarted)
		{
		}
		public virtual void OnFeverStart()
		{
		}
		public virtual void OnFeverEnd()
		{
		}
		/// <summary>
		/// A successful result goes to OnSuccess and any other result goes to OnGameOver. The level
		/// and score arguments are not used here, so an override that needs them must replace this
		/// method.
		/// </summary>
		public virtual void OnLevelCompleted(int level, bool isSucces, int score)
		{
			if (isSucces)
			{
				OnSuccess();
				return;
			}
			this.OnGameOver();
		}
		public virtual void OnGameOver()
		{
		}
		public virtual void OnSuccess()
		{
		}
		public virtual void OnClickedStartButton()
		{

		}
		public virtual void OnClickedNextButton()
		{

		}
	}
}
}
