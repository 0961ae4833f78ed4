/*
 * Tuning and colours for the fever meter and its button: how much each step fills, how fast the
 * meter drains and speeds up, the delay before draining starts, the fade time, and the fill level
 * that counts as enough to trigger fever.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "FeverSettings", menuName = "AA/Fever Settings")]
    public class FeverSettings : SOSingleton<FeverSettings>
    {
        public Sprite gradientFever;
        public Sprite feverIcon;
        public bool triggerFeverWithButton;
        
        /// <summary>
        /// A public field on the shared asset, so every reader of the instance sees any value
        /// written here.
        /// </summary>
        public float currentValue;
        public float incrementalValue = 0.25f;
        public float incrementalSmoothSpeed = 1;
        [Header("Decremental speed in seconds")]
        public float decrementalSpeed = 0.1f;
        public float decrementalSpeedAcceleration = 0.1f;
        [Header("time stamp after increment, to start decrement")]
        public float timeStamp = 0.5f;
        [Header("in seconds")]
        public float fadeSpeed = 0.25f;
        public float acceptableValueToTriggerFever = 0.95f;
        public float giveALittleBitFeverAt0 = 0.1f;
        
        public Color feverBarBack = Color.white;
        public Color feverBarBorder = Color.black;
        public Color feverBarTextColor = Color.white;
        public Color feverButtonBorderColor = Color.black;
        public Color feverButtonBackColor = Color.white;
        public Color feverButtonRayonColor = Color.white;
        public Color feverButtonIconColor = Color.yellow;
        
        public override void INIT()
        {
            _instance = this;
        }
    }
 }
