/*
 * Marks the human-controlled climber and plays an effect for each upgrade bought. An upgrade name
 * is matched case-insensitively by substring, in the order speed, arms or strength, offline, ink,
 * so only the first match shows its effect. The arms upgrade also re-skins and redraws the arms.
 * ShowWebCamSnapShot swaps the body for a webcam image on a canvas, enabling emptyCollider while
 * the body is hidden.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.Serialization;
using System;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{
    [RequireComponent(typeof(AAGameEventString))]
    public class Player : PlayerBase
    {
        public override void Awake()
        {
            base.Awake();
            particleSpeedUpgrade.gameObject.SetActive(false);
            SetIsPlayer(true);

            ChangeArmsStrengthSkin();
        }


        public void OnUpgradeCompetence(string _competenceName)
        {
             // Every effect is hidden first, so at most one upgrade effect is visible afterwards.
             particleSpeedUpgrade.gameObject.SetActive(false);
             particleOfflineEarningsUpgrade.gameObject.SetActive(false);
             particleArmsUpgrade.gameObject.SetActive(false);
             particleInkUpgrade.SetActive(false);
            if (_competenceName.ToLower().Contains("speed"))
            {
                particleSpeedUpgrade.gameObject.SetActive(true);
            }
            else if (_competenceName.ToLower().Contains("arms") || _competenceName.ToLower().Contains("strength"))
            {
                particleArmsUpgrade.gameObject.SetActive(true);
                ChangeArmsStrengthSkin();
                ForceDrawArmsForUPgradeArmsStrength();

            }
            else if (_competenceName.ToLower().Contains("offline"))
            {
                particleOfflineEarningsUpgrade.gameObject.SetActive(true);
            }
            else if (_competenceName.ToLower().Contains("ink"))
            {
                particleInkUpgrade.SetActive(true);
            }
        }

        [SerializeField] private ParticleSystem particleSpeedUpgrade = null;
        [SerializeField] private ParticleSystem particleOfflineEarningsUpgrade = null;
        [SerializeField] private ParticleSystem particleArmsUpgrade = null;
        [SerializeField] private GameObject particleInkUpgrade = null;
        [SerializeField] internal protected RectTransform canvasTransform = null;
        [SerializeField] internal protected RectTransform ImageToScale = null;
        [SerializeField] internal protected RawImage rawImage = null;


        bool showFace;

        /// <summary>
        /// The scale and webcam arguments are used only when showing the image.
        /// </summary>
        public void ShowWebCamSnapShot(bool show, float scale, OpenCVWebCam openWebCam)
        {
            showFace = show;

            if (showFace)
            {
                openWebCam.UpdateRawImage(rawImage);
                canvasTransform.gameObject.SetActive(true);
                ImageToScale.localScale = Vector3.one * scale;
                playerBody.gameObject.SetActive(false);
                emptyCollider.gameObject.SetActive(true);
            }
            else
            {
                canvasTransform.gameObject.SetActive(false);
                playerBody.gameObject.SetActive(true);
                emptyCollider.gameObject.SetActive(false);
            }
        }

    }
}
