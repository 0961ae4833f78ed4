using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Scene = UnityEngine.SceneManagement.Scene;
using System;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using GameAnalyticsSDK;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Ads;
using MoreMountains.NiceVibrations;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using UnityEngine.Purchasing;
using UnityEngine.CrashReportHandler;
#pragma warning disable CS0067 

#if VSAPI


namespace TalroDor.Internal
{
    public class QuadaNo : MonoBehaviour
    {
        [SerializeField] GlobalInt LEVEL_PLAYED_SINCE_WAKE_UP;
        [SerializeField] GlobalInt FS_INTERSTITIAL_COUNT;
        [SerializeField] AAABTests aaabTests;
        [SerializeField] GlobalBool useLoadingPage;
        [SerializeField] GlobalFloat screenWidth;
        [SerializeField] GlobalFloat screenHeight;
        [SerializeField] GlobalFloat screenRatioWidthHeight;
        [SerializeField] GlobalFloat screenRatioHeightWidth;
        

         public AAGameEventIntInt initMenuManager;
         public OnRemoteConfigUpdated OnRemoteConfigUpdated;
         public OnNetVerified OnNetVerified;

        private void InitEvents()
         {
             OnRemoteConfigUpdated = new OnRemoteConfigUpdated();
             OnNetVerified = new OnNetVerified();

         }

        

        public GameObject[] toDestroyWhenLoaded;
        public bool soundIsOn;

        public static bool INTERNET_OK
        {
            get { return instance.internetReachabilityVerifier.status == InternetReachabilityVerifier.Status.NetVerified; }
        }

        public static bool SOUNDS_ON
        {
            get { return instance.soundIsOn; }
            set { instance.soundIsOn = value; Sound.SoundManager.isActivate = value; }
        }

        private RemoteConfig remoteConfig;
        private InternetReachabilityVerifier internetReachabilityVerifier;
        private AdsManager _adsManager;
        
        QuadaNoSettings settings => SOSingleton<QuadaNoSettings>.instance;
        
        public static bool CAN_DISPLAY_ADS => instance.settings.CAN_DISPLAY_ADS;

        public static string appName => instance.settings.name;

        public static bool isInit => instance != null;

        AAAnalytics analytics;

        public static void OnGameStarted(int currentLevel)
        {
            instance.analytics.OnGameStarted(currentLevel);
        }

        [NonSerialized]
        public static QuadaNo instance;

        private static bool _bannerShouldShow;

        private bool restClientDone;

        private NotificationHelper notificationHelper;

        public static AdsManager adsManager => instance._adsManager;


        public static void ShowCrossPromo()
        {
            DalmevanSauce.ShowCrossPromo();//SHOW CROSS PROMO
        }
        
        public static void HideCrossPromo()
        {
            DalmevanSauce.HideCrossPromo();
        }

        public void OnGameManagerStarted()
        {
        }

        public void OnLevelCompleted(int currentLevel, bool levelCompleted, int score)
        {
            analytics.OnGameFinished(currentLevel,levelCompleted,score);
        }

        bool sceneCallBackInitialisationDone;

        void InitSceneCallbacks()
        {
            if (sceneCallBackInitialisationDone)
            {
                return;
            }

            sceneCallBackInitialisationDone = true;

            SceneManager.sceneLoaded += SceneLoaded;
            SceneManager.sceneUnloaded += SceneUnloaded;
            SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
        }

        private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
        {
            Time.timeScale = 1;
            DG.Tweening.DOTween.timeScale = 1;
        }

        void SceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            Time.timeScale = 1f;
            DG.Tweening.DOTween.timeScale = 1f;

            DOSceneReloadLogic();
        }

        void SceneUnloaded(Scene arg0)
        {
            DOSceneReloadLogic();
        }

        private void DOSceneReloadLogic()
        {
        }

        void Awake()
        {
            ResetSettingsFPS();
            Physics.reuseCollisionCallbacks = true;
            
            print("QuadaNo Awake");
            CrashReportHandler.SetUserMetadata(name,"Awake");
            
            
            
            LEVEL_PLAYED_SINCE_WAKE_UP.value = 0;
            FS_INTERSTITIAL_COUNT.value = 0;


            if (FindObjectOfType<QuadaNo>() != this)
            {
                Destroy(gameObject);
                return;
            }

            Time.timeScale = 1;
            DG.Tweening.DOTween.timeScale = 1;
            remoteConfig = GetComponent<RemoteConfig>();
            internetReachabilityVerifier = GetComponent<InternetReachabilityVerifier>();
            _adsManager = GetComponent<AdsManager>();
            analytics = GetComponent<AAAnalytics>();
            notificationHelper = GetComponent<NotificationHelper>();
            DG.Tweening.DOTween.SetTweensCapacity(tweenersCapacity: 1000, sequencesCapacity: 100);
            WaitForSecondsRealTimeUtil.INIT();

            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }

            InitEvents();
            wait = new WaitForSecondsRealtime(0.1f);
            instance = this;
            instance.InitSceneCallbacks();
            DontDestroyOnLoad(gameObject);

            AAAnalytics.IsFirstTimeAppLaunched();
        }

        AsyncOperation _async;  

        void LoadMainScene()
        {
            if (useLoadingPage.value)
            {
                _async = AASceneManager.LoadNextScene();
                _async.allowSceneActivation = false;
            }
            else
            {
                initMenuManager.Raise(SOSingleton<CurrentLevel>.instance.currentLevel, 0);
                _async = AASceneManager.LoadNextScene();
            }
        }

        public void LoadingPageFillAmountImageDone()
        {
            initMenuManager.Raise(SOSingleton<CurrentLevel>.instance.currentLevel, 0);
            
            _async.allowSceneActivation = true;
        }

        private void SceneManagerOnSceneLoaded2(Scene arg0)
        {

            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            
            Debug.LogError("Debug.LogError(SceneManagerOnSceneLoaded2);");
            

        }

        WaitForSecondsRealtime wait;

        IEnumerator Start()
        {
            print("QuadaNo Start");
            CrashReportHandler.SetUserMetadata(name,"Start");
            
            screenWidth.value = 1f * UnityEngine.Screen.width;
            screenHeight.value = 1f * UnityEngine.Screen.height;
            screenRatioWidthHeight.value = screenWidth.value / screenHeight.value;
            screenRatioHeightWidth.value =  screenHeight.value / screenWidth.value;
            
            adsManager.DOStart();
            
            OnNetVerified.AddListener(NetVerified);
            
            LoadMainScene();

            internetReachabilityVerifier.statusChangedDelegate += InternetReachabilityVerifierOnStatusChangedDelegate;
            
            while (internetReachabilityVerifier.status != InternetReachabilityVerifier.Status.NetVerified)
            {
                yield return wait;
            }

            OnNetVerified.Invoke(true);
        }

        void InternetReachabilityVerifierOnStatusChangedDelegate(InternetReachabilityVerifier.Status newstatus)
        {
            OnNetVerified.Invoke(newstatus == InternetReachabilityVerifier.Status.NetVerified);
        }

        void RemoteConfig_Notifs()
        {
            OnRemoteConfigUpdated.RemoveListener(RemoteConfig_Notifs);
            {
                notificationHelper.remoteConfigCallbackDone = true;
            }
        }
        
        void RemoteConfig_UseLowResolution()
        {
            OnRemoteConfigUpdated.RemoveListener(RemoteConfig_UseLowResolution);
            {
                _ = settings.useOldDiviceResolutionDown;
            }
        }
        

        void NetVerified(bool isOk)
        {
            if (isOk)
            {
                OnNetVerified.RemoveListener(NetVerified);
                OnRemoteConfigUpdated.AddListener(RemoteConfig_Notifs);
                OnRemoteConfigUpdated.AddListener(RemoteConfig_UseLowResolution);
                analytics.DOStart();
            }
        }

        public void OnMainSceneWillBeReloaded()
        {
            
        }

        public static void ShowInterstitial(Action MyInterstitialCompleteCallback = null, bool ignoreConditions = false, string tag = null)
        {
            if (DalmevanSauce.IsInterstitialAvailable())
            {
                print("QuadaNo showInterstitial");
                instance.FS_INTERSTITIAL_COUNT.value += 1;
            }

            DalmevanSauce.ShowInterstitial(MyInterstitialCompleteCallback, ignoreConditions, tag);
        }

        public static void ShowRewardedVideo(Action<bool> OnSuccess, string adName = "")
        {
            if (adsManager.IsReadyRewardedVideo(adName))
            {
                adsManager.ShowRewardedVideo(OnSuccess, adName);
            }
            else
            {
                
                if(OnSuccess != null)
                    OnSuccess(false);
            }
        }

        public static void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
        {
            if (!QuadaNo.CAN_DISPLAY_ADS)
            {
                if(onRewardedVideoSuccess!=null)
                    onRewardedVideoSuccess.Invoke(false);
                onRewardedVideoSuccess = null;
                return;
            }

            if (!adsManager.IsReadyRewardedVideo("double_mfzs"))
            {
                if(onRewardedVideoSuccess!=null)
                    onRewardedVideoSuccess.Invoke(false);
                onRewardedVideoSuccess = null;
                return;
            }
            
            print("QUADANO ShowPopupContinue ---> SHOW POPUP CONTINUE!!");
            IMenuManager.ShowPopupContinue(onRewardedVideoSuccess);
            
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                notificationHelper.ActivateNotif();
                PlayerPrefs.Save(); // sauvegarde les preferences en cache local!	
            }
        }

        void OnApplicationQuit()
        {
            PlayerPrefs.Save(); // sauvegarde les preferences en cache local!	
            print("IMenuManager OnApplicationQuit");
        }

        void OnDisable()
        {
            ResetSettingsFPS();
        }

        void OnDestroy()
        {
            ResetSettingsFPS();
        }

        void ResetSettingsFPS()
        {
            settings._30fps.fixedDeltaTime = .005f;
            settings._60fps.fixedDeltaTime = .005f;
            settings._30fps.maximumDeltaTime = 0.02f;
            settings._60fps.maximumDeltaTime = 0.02f;
            settings._30fps.targetFrameRate = 60;
            settings._60fps.targetFrameRate = 60;
        }
        
    }
}

#endif
