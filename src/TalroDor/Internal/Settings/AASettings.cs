using UnityEngine;
using System;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
#if DALMEVAN_ANALYTICS
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Analytics;
#endif

#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine.Rendering;

using GameAnalyticsSDK;



namespace TalroDor.Internal.Settings
{
    [Serializable]
    public class FpsSettings
    {
        public int targetFrameRate = 60;
        public float fixedDeltaTime = 0.016666666f;
        public float maximumDeltaTime = 0.33333333f;
    }

    #region BUNDLES

    [CreateAssetMenu(fileName = "_____________QuadaNoSettings", menuName = "AA/QuadaNo Settings")]
    public class QuadaNoSettings : SOSingleton<QuadaNoSettings>
	{
        public enum LanguageTextInEditor
        {
            English,
            French,
            Japanese,
            Chinese,
            German,
            Portugese,
            Spanish,
            Italian,
            Russian,
            Korean,
            Indonesian,
            Hindi,
            Hebrew,
            Arabic
        }

        public LanguageTextInEditor CurrentLanguage = LanguageTextInEditor.English;

        public override void INIT()
        {
            _instance = this;
        }

        public string bundleVersion = "1.0.0";

		public string bundleIdentifier = "com.talrodor.XXXXXXXXXXXXX";

        [SerializeField]
		string iOS_appId = "";
		[SerializeField]
		string Android_appId = "";
        string Amazon_appId = "";

        [Space(10)]
		public string facebookId;

        public string gameAnalyticsGameKey;
        public string gameAnalyticsSecretKey;

		const string DALMEVAN = "YOUR_APPSTORE_ACCOUNT_ID";

		public string appStoreAccountId { get { return DALMEVAN; } }

		public APPSTORE_ACCOUNT APPSTORE_ACCOUNT { get { return APPSTORE_ACCOUNT.DALMEVAN; } }

        public string appId{ get {
#if UNITY_IOS
            return iOS_appId;
#else
            return Android_appId;
#endif
        } }


        [SerializeField]
        bool _CAN_DISPLAY_ADS;
        public bool CAN_DISPLAY_ADS
        {
            get
            {

                _CAN_DISPLAY_ADS = !DalmevanSauce.IsPremium();

                return _CAN_DISPLAY_ADS;
            }
        }


        #endregion

        #region Game Analytics GameKey

        public void OnBeforeSerialize()
		{
			
		}

		public void OnAfterDeserialize()
		{
		}

        #endregion

        public bool showPopupContinue = false;

        [Space(10)]
        public string _name;

        [Space(10)]
        public string ios_leadrboard_id;

        [Space(10)]
        public FpsSettings _60fps;
        public FpsSettings _30fps;

        public int antiAliasing;
        public AnisotropicFiltering anisotropicFiltering;
        public int fullResolutionRatio = 100;
        public int lowResolutionRatio = 100;
        public int pixelLightCount = 1;
        public TextureGlobalQuality masterTextureLimit = TextureGlobalQuality.HALF_RESOLUTION;
        public int shadowCascades;
        public bool useOldDiviceResolutionDown = false;

        public bool activateNotification = false;

        [Space(10)]
        [SerializeField]
        bool _DALMEVAN_TESTING = true;

    }


}
