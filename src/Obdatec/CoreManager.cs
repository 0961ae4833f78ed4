/*
 * Exposes platform services as one set of calls on a singleton: redemption codes, in-app pages,
 * leaderboard submission, device and build identifiers, notifications and a signature check. Each
 * public method forwards unchanged to the CoreBase implementation that init installs when none is
 * set. CoreBase supplies do-nothing defaults: string queries return empty, CDKeyIsSupport and
 * Fastmark return false, and GetAuditSwitch returns true. An implementation therefore overrides
 * only what its platform offers. CheckSignature is the only default that does real work, comparing
 * a bundled text file against GetSignature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Application = UnityEngine.Application;
using Networking = UnityEngine.Networking;
using Obdatec.Extend;

namespace Obdatec
{
    public class CoreManager : MonoSingleton<CoreManager, CoreBase>, SingletonInterface<CoreManager>
    {

        /// <summary>
        /// Installs CoreAndroid only when no implementation is set; every forwarding method below
        /// calls through mInterface.
        /// </summary>
        public void init()
        {
            if (mInterface == null)
            {
                mInterface = new CoreAndroid();
            }
        }
        #region 对外暴露接口
        /// <summary>
        /// Passes the code through as given; CDKeyIsSupport reports whether redemption is available
        /// and is false by default.
        /// </summary>
        public void UseCDKey(string dhm)
        {
            mInterface.UseCDKey(dhm);
        }
        public bool CDKeyIsSupport()
        {
            return mInterface.CDKeyIsSupport();
        }
        public void OpenActivityPage()
        {
            mInterface.OpenActivityPage();
        }
        public void OpenActivityNotice()
        {
            mInterface.OpenActivityNotice();
        }
        public void OpenRank()
        {
            mInterface.OpenRank();
        }
        public void OpenUserAgreement()
        {
            mInterface.OpenUserAgreement();
        }
        public void OpenPrivacyPolicy()
        {
            mInterface.OpenPrivacyPolicy();
        }
        public void OpenUserAgreementByWeb()
        {
            mInterface.OpenUserAgreementByWeb();
        }
        public void OpenUserAgreementNoCompany()
        {
            mInterface.OpenUserAgreementNoCompany();
        }
        public void OpenFeedback()
        {
            mInterface.OpenFeedback();
        }

        /// <summary>
        /// Forwards the leaderboard values unchanged; the base implementation does nothing with
        /// them.
        /// </summary>
        public void SumbitRankData(string userId, int level, int score, int usedCoins, int leftCoins)
        {               
            mInterface.SumbitRankData(userId, level, score, usedCoins, leftCoins);       
        }

        public void SetGameName(string gameName)
        {
            mInterface.SetGameName(gameName);
        }

        public string GetChannel()
        {
            return mInterface.GetChannel();
        }

        public string GetPrjid()
        {
            return mInterface.GetPrjid();
        }

        public string GetAppid()
        {
            return mInterface.GetAppid();
        }

        public string GetLsn()
        {
            return mInterface.GetLsn();
        }

        public string GetUuid()
        {
            return mInterface.GetUuid();
        }

        public string GetImsi()
        {
            return mInterface.GetImsi();
        }

        public string GetImei()
        {
            return mInterface.GetImei();
        }

        /// <summary>
        /// CoreBase is not a MonoBehaviour, so its signature coroutine is run on this component.
        /// </summary>
        public void CheckSignature(UnityEngine.Events.UnityAction successCall, UnityEngine.Events.UnityAction failCall)
        {     
            StartCoroutine(mInterface.CheckSignature(successCall, failCall));
        }

        public string GetPackageName()
        {
            return mInterface.GetPackageName();
        }

        public string GetVerName()
        {
            return mInterface.GetVerName();
        }

        /// <summary>
        /// Returns true unless the implementation overrides it.
        /// </summary>
        public bool GetAuditSwitch()
        {
            return mInterface.GetAuditSwitch();
        }

        /// <summary>
        /// Looks up a named switch value; the base returns an empty string for any key.
        /// </summary>
        public string GetCustomSwitch(string key)
        {
            return mInterface.GetCustomSwitch(key);
        }

        public void OpenInnerUrl(string url)
        {
            mInterface.OpenInnerUrl(url);
        }

        public void OpenDialogWeb(string url,string title)
        {
            mInterface.OpenDialogWeb(url, title);
        }

        public void OpenActivityWeb(string url,string title)
        {
            mInterface.OpenActivityWeb(url, title);
        }

        /// <summary>
        /// Forwards all notification arguments unchanged; the same id is what CancleNotification
        /// takes.
        /// </summary>
        public void NotifyNotification(int id, string body, long fireDate, int unitInterval, Dictionary<string, string> userinfo)
        {
            mInterface.NotifyNotification(id, body, fireDate, unitInterval, userinfo);
        }
        public void CancleNotification(int id)
        {
            mInterface.CancleNotification(id);
        }

        public void CancleNotificationAll()
        {
            mInterface.CancleNotificationAll();
        }

        public bool Fastmark()
        {
            return mInterface.Fastmark();
        }

        public void JumpComment()
        {
            mInterface.JumpComment();
        }
        #endregion
      
    }
    public abstract class CoreBase
    {
        #region 这里需要抽象的，各平台所能实现的基础方法
        /// <summary>
        /// 该方法第一个启动
        /// </summary>
        public virtual void init()
        {

        }
     
        /// <summary>
        /// Empty by default, matching CDKeyIsSupport returning false.
        /// </summary>
        public virtual void UseCDKey(string dhm)
        {

        }
        /// <summary>
        /// 兑换码是否启用
        /// </summary>
        /// <returns></returns>
        public virtual bool CDKeyIsSupport()
        {
            return false;
        }

        /// <summary>
        /// 嵌页活动 本地配置
        /// </summary>
        public virtual void OpenActivityPage()
        {

        }
        /// <summary>
        /// 嵌页活动 更新中心公告
        /// </summary>
        public virtual void OpenActivityNotice()
        {

        }
        /// <summary>
        /// 嵌页排行榜
        /// </summary>
        public virtual void OpenRank()
        {

        }
        /// <summary>
        /// 用户协议接口
        /// </summary>
        public virtual void OpenUserAgreement()
        {

        }
        /// <summary>
        /// 隐私政策接口
        /// </summary>
        public virtual void OpenPrivacyPolicy()
        {

        }

        /// <summary>
        /// 游戏的用户协议接口
        /// </summary>
        public virtual void OpenUserAgreementByWeb()
        {

        }
        /// <summary>
        /// 游戏的用户协议接口 去公司信息的
        /// </summary>
        public virtual void OpenUserAgreementNoCompany()
        {

        }

        /// <summary>
        /// 打开意见反馈
        /// </summary>
        public virtual void OpenFeedback()
        {

        }

        /// <summary>
        /// 提交刷新排行榜数据
        /// </summary>
        public virtual void SumbitRankData(string userId, int level, int score, int usedCoins, int leftCoins)
        {

        }
        public virtual void SetGameName(string gameName)
        {

        }

        /// <summary>
        /// Identifier queries return empty strings by default, so an empty result means the
        /// implementation gave no value.
        /// </summary>
        public virtual string GetChannel()
        {
            return "";
        }

        public virtual string GetPrjid()
        {
            return "";
        }
        public virtual string GetAppid()
        {
            return "";
        }
        public virtual string GetLsn()
        {
            return "";
        }
        public virtual string GetUuid()
        {
            return "";
        }
        public virtual string GetImsi()
        {
            return "";
        }
        public virtual string GetImei()
        {
            return "";
        }

        /// <summary>
        /// Used by CheckSignature, where an empty result means neither callback runs.
        /// </summary>
        public virtual string GetSignature()
        {
            return "";
        }

        public virtual string GetPackageName()
        { return ""; }

        public virtual string GetVerName()
        { return ""; }

        /// <summary>
        /// Defaults to true, unlike the other boolean defaults.
        /// </summary>
        public virtual bool GetAuditSwitch()
        { return true; }

        public virtual string GetCustomSwitch(string key)
        { return ""; }

        public virtual void OpenInnerUrl(string url)
        { return ; }

        public virtual void OpenDialogWeb(string url, string title)
        { return; }

        public virtual void OpenActivityWeb(string url, string title)
        { return; }


        /// <summary>
        /// Empty by default, like the other notification and page methods.
        /// </summary>
        public virtual void NotifyNotification(int id, string body, long fireDate, int unitInterval, Dictionary<string, string> userinfo)
        {
            return;
        }
        public virtual void CancleNotification(int id)
        {
        }

        public virtual void CancleNotificationAll()
        {
        }

        /// <summary>
        /// False by default.
        /// </summary>
        public virtual bool Fastmark()
        { 
            return false;
        }

        public virtual void JumpComment()
        {
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// Loads st.txt from StreamingAssets with UnityWebRequest, then checks whether its text
        /// contains the value of GetSignature.
        /// </summary>
        public virtual IEnumerator CheckSignature(UnityEngine.Events.UnityAction successCall, UnityEngine.Events.UnityAction failCall)
        {
            Debug.Log("CheckSignature  ");
            var path =  Application.streamingAssetsPath + "/st.txt";

          
          
            // The using block disposes the request once the check is done.
            using (Networking.UnityWebRequest request = Networking.UnityWebRequest.Get(path))
            {
                yield return request.SendWebRequest();              
                    var signText = GetSignature();
                    Debug.Log("CheckSignature : " + signText);
                    // An empty signature skips the comparison entirely, so neither successCall nor
                    // failCall is invoked.
                    if (signText.Length > 0 )
                    {
                        // Any occurrence of the signature anywhere in the file counts as a match.
                        if (request.downloadHandler.text.Contains(signText) == false)
                        {
                            failCall();
                        }
                        else
                        {
                        successCall();
                        }
                    }
            }
        }
        #endregion
    }
}
