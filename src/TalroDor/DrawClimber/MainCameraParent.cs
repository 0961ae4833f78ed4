/*
 * Camera rig parent that takes its local position, rotation and uniform scale from shared global
 * values in Awake, adjusts scale and field of view in Start by ABTestHandler flags, and keeps the
 * result as its rest scale. Game flow callbacks pass to the base class, but game over first clears
 * the smooth follow constraint's target. The upgrade animation shrinks the rig, restores the rest
 * scale, then raises OnAnimCamUpgradeUICompleted.
 */
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;


namespace TalroDor.DrawClimber
{
    public class MainCameraParent : IMainCameraParent
    {
        [SerializeField]
        private GlobalVector3 cameraPosition;

        [SerializeField]
        private GlobalVector3 cameraRotation;

        [SerializeField]
        private GlobalFloat cameraScale;

        [SerializeField]
        private PathologicalGames.SmoothTransformConstraint smoothTransform;

        [SerializeField]
        private AAGameEvent OnAnimCamUpgradeUICompleted;
		
		[SerializeField]
		Camera cam;
		
        bool isAnimating;

        Vector3 restScale;

        // Awake is called when the script instance is being loaded.

        private void Awake()
        {
            transform.localPosition = cameraPosition.value;
            transform.localRotation = Quaternion.Euler(cameraRotation.value);
            transform.localScale = Vector3.one * cameraScale.value;
            restScale = transform.localScale;
        }

        private void Start()
        {
			// Checked in order, so FOV_BIGGER wins over CAM_FARTHER. Example: a 60 degree view
			// becomes 72 with scale cut to 70 percent; CAM_FARTHER instead multiplies scale by
			// 1.5.
			if(ABTestHandler.instance.FOV_BIGGER)
			{
				transform.localScale *= 0.7f;
				cam.fieldOfView *= 1.2f;
			}
			else if(ABTestHandler.instance.CAM_FARTHER)
			{
				transform.localScale *= 1.5f;
			}
			// Recorded again so the upgrade animation returns to the adjusted scale, not the Awake
			// one.
			restScale = transform.localScale;
        }

        public override void OnGameManagerStarted()
        {
            base.OnGameManagerStarted();
        }

        public override void OnGameHasStarted(bool isStarted)
        {
            base.OnGameHasStarted(isStarted);
        }

        public override void OnFeverStart()
        {
            base.OnFeverStart();
        }

        public override void OnFeverEnd()
        {
            base.OnFeverEnd();
        }

        public override void OnGameOver()
        {
            // Done before the base handler so the constraint has nothing left to follow.
            smoothTransform.target = null;
            base.OnGameOver();
        }

        public override void OnSuccess()
        {
            base.OnSuccess();
        }

        public override void OnClickedStartButton()
        {
            base.OnClickedStartButton();
        }

        public virtual void OnClickedNextButton()
        {
            base.OnClickedNextButton();
        }

        /// <summary>
        /// Ignored while an animation runs. SetUpdate(true) makes the tweens ignore Time.timeScale:
        /// 0.5 s shrink to 0.1, 0.5 s delay, 0.5 s back to restScale, 1.5 s in all. The last
        /// callback raises the event, kills tweens and snaps to restScale before clearing the flag.
        /// </summary>
        public void OnUpgradeCompetence(string _competenceUpgraded)
        {
            if (this.isAnimating)
                return;
            this.isAnimating = true;
            transform.DOScale(0.1f, 0.5f).SetUpdate(true).OnComplete(() =>
            {
                this.isAnimating = true;
                transform.DOScale(restScale, 0.5f).SetDelay(0.5f).SetUpdate(true).OnComplete(() =>
                {
                    OnAnimCamUpgradeUICompleted.Raise();
                    this.transform.DOKill();
                    this.transform.localScale = restScale;
                    this.isAnimating = false;
                });
            });
        }
    }
}
