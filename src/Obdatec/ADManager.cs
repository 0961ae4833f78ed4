/*
 * Routes ad requests to a platform ad implementation and delivers results to per-ad callbacks. On
 * devices, OpenAd checks readiness when a callback is given, registers it under the ad name, mutes
 * sound and asks the implementation to show the ad. Results come back to VideoCallBack as a
 * "name#bool" string. VideoCallBack restores sound, invokes and removes any waiting callbacks, and
 * reports successful non-banner plays to TjManager. On a Windows player, OpenAd feeds itself a
 * success result at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obdatec.Extend;

namespace Obdatec
{
    public class ADManager : MonoSingleton<ADManager, ADBase>, SingletonInterface<ADManager>
    {
        /// <summary>
        /// Installs the Android implementation only when none is set, so a second call keeps the
        /// first.
        /// </summary>
        public void init()
        {
            if (mInterface == null)
            {
                mInterface = new ADAndroid();
            }
        }
    

        /// <summary>
        /// Callbacks waiting for a result, keyed by ad name; several requests for one name combine
        /// into one multicast delegate.
        /// </summary>
        private Dictionary<string, Action<bool>> callFunDt = new Dictionary<string, Action<bool>>();
        private void AddCallBackFun(string adName,Action<bool> callBackFun) {                 
            if (callBackFun == null)
            {
                // A null callback is rejected here; OpenAd only calls this with a non-null
                // callback.
                throw new Exception("AddCallBackFun callBackFun is null !");
            }
            if (callFunDt.ContainsKey(adName))
            {
                callFunDt[adName] += callBackFun;
            }
            else
            {
                callFunDt.Add(adName, callBackFun);
            }
        }
        private GameObject toastGo;

        public void OpenAd(string adName, Action<bool> callBackFun = null)
        {
            Debug.Log("=================  OpenAd  " + adName);
            // On a Windows player no ad is shown; the callback gets success immediately through
            // VideoCallBack.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (callBackFun != null)
                {
                    AddCallBackFun(adName,callBackFun);
                }
                VideoCallBack(adName + "#true");
            }
            else
            {
                if (callBackFun != null)
                {
                    // When a callback is given and the ad is not ready, the caller gets false
                    // right away and no ad opens. A toast is also shown unless the ad is the
                    // banner.
                    if ( mInterface.IsAdReady(adName) == false )
                    {
                        callBackFun(false);
                        if ( adName != "banner" )
                        {
                            ShowToast("广告正在加载中....");
                        }
                        return;
                    }
                    else 
                    {
                         AddCallBackFun(adName, callBackFun);
                         // Sound stays muted while the ad plays and is reopened by VideoCallBack
                         // for non-banner ads.
                         Sound.SoundMute();
                    }
                }
                // Without a callback, the ad opens with no readiness check.
                mInterface.OpenAd(adName);
            }
        }
        public void OpenAd(string adName, int width, int height, int x, int y)
        {          
            mInterface.OpenAd(adName, width, height, x, y);
        }
        /// <summary>
        /// Scales a layout given in a design resolution to the screen using integer math,
        /// multiplying before dividing. For example, a width of 300 on a 720-wide design at 1080
        /// pixels becomes 300 * 1080 / 720 = 450. A zero design size throws.
        /// </summary>
        public void OpenAd(string adName, int width, int height, int x, int y, int WINSIZE_Width, int WINSIZE_Height)
        {
            var width1 = width * Screen.width / WINSIZE_Width;
            var height1 = height * Screen.height / WINSIZE_Height;
            var x1 = x   * Screen.width / WINSIZE_Width;
            var y1 = y * Screen.height / WINSIZE_Height;
            OpenAd(adName, width1, height1, x1, y1);
        }
        public void CloseAd(string adName)
        {
            Debug.Log("ADManger CloseAd : " + adName);
            mInterface.CloseAd(adName);
        }

        public bool IsAdReady(string adName)
        {
            // The Windows editor always reports ready.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Debug.Log("Application.platform == RuntimePlatform.WindowsEditor");
                return true;
            }
            bool readyFlag = mInterface.IsAdReady(adName);
            Debug.Log("======================  IsAdReady  " + readyFlag.ToString());
            return readyFlag;
        }
        public bool IsAdBeOpenInLevel(string adName, int level)
        {
            return mInterface.IsAdBeOpenInLevel(adName, level);
        }

        /// <summary>
        /// Expects "adName#true" or "adName#false"; the part after the first '#' is parsed as a
        /// boolean.
        /// </summary>
        public void VideoCallBack(string param)
        {
            string[] valuesArr = param.Split('#');
            string adName = valuesArr[0];
            if (adName != "banner")
            {
               Sound.SoundOpen();
            }
            bool status = System.Convert.ToBoolean(valuesArr[1]);
            Debug.Log(string.Format("=================  VideoCallBack  {0}    {1}", adName, status));
            if (callFunDt.ContainsKey(adName))
            {
                // Every callback registered for this name runs once with the status. The entry is
                // then removed, so later results for the same name call nothing.
                callFunDt[adName](status);
                callFunDt[adName] = null;
                callFunDt.Remove(adName);
                if (adName != "banner")
                {
                    if (status)
                    {
                        Debug.Log(string.Format("=================  TJCustomEvent  {0}    {1}", adName, status));
                        TjManager.Instance.TJCustomEvent("Play_video",adName);
                    }
                }
            }
        }

        public string GetAdPositionParam(string adName, string param)
        {
            return mInterface.GetAdPositionParam(adName, param);
        }
        public bool IsAdTypeExist(string adName)
        {
            return mInterface.IsAdTypeExist(adName);
        }
        public int GetVideoLimitOpenNum()
        {
            return mInterface.GetVideoLimitOpenNum();
        }

        /// <summary>
        /// The toast canvas is loaded from Resources on first use and reused afterward.
        /// </summary>
        public void ShowToast(string _data)
        {
            if ( toastGo == null )
            {
                toastGo = Instantiate(Resources.Load("ToastCanvas")as GameObject);
            }
            toastGo.GetComponent<ToastPanel>().ShowToast(_data);
        }
    }

    public abstract class ADBase
    {
        public virtual void init()
        {

        }
        public virtual void OpenAd(string adName) { }
        public virtual void OpenAd(string adName, int width, int height, int x, int y) { }
        public virtual void CloseAd(string adName) { }
        /// <summary>
        /// The defaults treat every ad as ready, allowed and existing, with no position parameter
        /// and a video limit of 0.
        /// </summary>
        public virtual bool IsAdReady(string adName) { return true; }
        public virtual bool IsAdBeOpenInLevel(string adName, int level) { return true; }
        public virtual string GetAdPositionParam(string adName, string param) { return ""; }
        public virtual bool IsAdTypeExist(string adType) {
            return true;
        }
        public virtual int GetVideoLimitOpenNum()
        {
            return 0;
        }
    }

    class ADPc : ADBase
    {
        public override void OpenAd(string adName)
        {
            // Simulates a finished ad by reporting success for it.
            MonoSingleton<ADManager, ADBase>.Instance.VideoCallBack(adName + "#true");
        }
    }

    class ADAndroid : ADBase
    {

        private AndroidJavaObject curActivity;
        public override void init()
        {
         
        }
        /// <summary>
        /// Only logs in this implementation.
        /// </summary>
        public override void OpenAd(string adName)
        {
            Debug.Log("2020-------Obdatec----ADAndroid--OpenAd");
        }

        public override void OpenAd(string adName, int width, int height, int x, int y)
        {           
            Singleton<AndroidBridge>.Instance.CallFun("openYsAd", new object[] { adName, width, height, x, y });
        }

        public override void CloseAd(string adName)
        {
            Singleton<AndroidBridge>.Instance.CallFun("closeAd", new object[] { adName});

        }
        public override bool IsAdReady(string adName)
        {
            Debug.Log("2020-------Obdatec----ADAndroid--IsAdReady");
            // Always reports ready, so OpenAd's not-ready branch is never taken with this
            // implementation.
            return true;
        }
        public override bool IsAdBeOpenInLevel(string adName, int level)
        {
            // Queries go to the Java side through AndroidBridge by method name, with the arguments
            // boxed in an object array.
            return Singleton<AndroidBridge>.Instance.CallFun<bool>("isAdBeOpenInLevel", new object[] { adName, level });
        }
        public override string GetAdPositionParam(string adName, string param)
        {
            return Singleton<AndroidBridge>.Instance.CallFun<string>("getAdPositionParam", new object[] { adName, param });
        }
        public override bool IsAdTypeExist(string adName)
        {
            return Singleton<AndroidBridge>.Instance.CallFun<bool>("isAdTypeExist", new object[] { adName });
        }
        public override int GetVideoLimitOpenNum()
        {
            return Singleton<AndroidBridge>.Instance.CallFun<int>("getVideoLimitOpenNum", new object[0]);
        }
    }
}
