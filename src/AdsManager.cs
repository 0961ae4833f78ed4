/*
 * Bridges Unity code to the current Android activity for showing ads and reporting the result.
 * Instance creates a persistent AdsManager object on first use and fetches the activity through
 * UnityPlayer. Awake keeps the first instance and destroys any later duplicate. playVideoAds
 * stores the caller's callback and forwards the request through sendAds. The Java side answers
 * through onVideoAdsResult, which hands the stored callback a bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyAdsManager : MonoBehaviour
{
    public static MyAdsManager sInstance;
    public AndroidJavaObject androidJavaObject;//c#调用Java对象
    public GameObject gameObj;//Unity对象
    /// <summary>
    /// Holds only the latest request's callback, so a second playVideoAds before the first answer
    /// replaces it.
    /// </summary>
    public System.Action<bool> onCompleteResults;

    public static MyAdsManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                var obj = new GameObject("AdsManager");
                // AddComponent runs Awake at once, so Awake already sets sInstance to this object
                // before the assignment.
                sInstance = obj.AddComponent<MyAdsManager>();
                DontDestroyOnLoad(obj);

                var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                // Only this creation path fills androidJavaObject; an instance placed in a scene
                // and registered through Awake keeps whatever the field holds.
                sInstance.androidJavaObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }

            return sInstance;
        }
        private set
        {

        }
    }
    private void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }


    void Start()
    {
    }

    /// <summary>
    /// 播放完整视频广告
    /// </summary>
    /// <param name="gameObj">组件对象id</param>
    /// <param name="methName">回调函数名称</param>
    public void playVideoAds(GameObject gameObj, string methName, int index, System.Action<bool> onComplete)
    {
        // Stored before sending so that an answer arriving during sendAds still finds it.
        onCompleteResults = onComplete;
        this.gameObj = gameObj;
        objMethName = methName;
        sendAds(3, index);
    }
    /// <summary>
    /// 调用java的广告
    /// </summary>
    /// <param name="adstype">调用广告的类型</param>
    public void sendAds(int adstype, int asdid)
    {

        // Without an activity the request is only logged, and no callback fires.
        if (androidJavaObject != null)
        {
            androidJavaObject.Call<int>("showAds", adstype, asdid);
        }
        else
        {
            Debug.Log("adstype:" + adstype + ";asdid:" + asdid);
        }
    }


    /// <summary>
    /// The Java side's answer (UnitySendMessage): "1" when the video was watched to the end.
    /// </summary>
    public void onVideoAdsResult(string result)
    {
        // Any other string, including null, reports false; with no stored callback nothing
        // happens.
        onCompleteResults?.Invoke(result == "1");
    }

    protected string objMethName = "";
}
