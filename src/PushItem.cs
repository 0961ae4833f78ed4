/*
 * Shows a promo tile that takes an enabled entry from XyxManager under pushKey and displays its
 * icon. The icon is either a still image on the RawImage or an mp4 played by the VideoPlayer,
 * loaded from a local cache when present and downloaded otherwise. Start creates both cache
 * folders and then calls OnClick to show the first entry. Each later OnClick reports a click on
 * the current entry, hands its index back through PushToEnablePushData, and loads the next one.
 * The tile stays at zero scale until its content is ready, and Update copies video frames into the
 * RawImage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Obdatec;
using Wb.Extend;

public class PushItem : MonoBehaviour
{
    /// <summary>
    /// The callback receives the finished request, or null when the download failed.
    /// </summary>
    private delegate void HandleFinishDownload(WWW www);
    public GameObject bindObj;
    private VideoPlayer videoPlayer;
    private RawImage rawImage;
    private XYXItem xyxItem;
    private Texture2D loadedTexture;
    public string videoCachePath
    {
        get
        {
            return Application.persistentDataPath + "/VideoCache/";
        }
    }
    public string imageCachePath
    {
        get
        {
            return Application.persistentDataPath + "/ImageCache/";
        }
    }
    public string pushKey = "adlist";
    /// <summary>
    /// -1 means no entry is held; OnClick and OnDestroy pass an index back only when it is 0 or
    /// more.
    /// </summary>
    int dataIndex = -1;
    /// <summary>
    /// Captured in Awake so the tile can be hidden at zero scale and later restored to its authored
    /// size.
    /// </summary>
    private Vector3 showScaleV3 = Vector3.one;
    void Awake()
    {
        showScaleV3 = bindObj.transform.localScale;
    }
    void Start()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        rawImage = GetComponent<RawImage>();
        if (!System.IO.Directory.Exists(videoCachePath))
        {
            System.IO.Directory.CreateDirectory(videoCachePath);
        }
        if (!System.IO.Directory.Exists(imageCachePath))
        {
            System.IO.Directory.CreateDirectory(imageCachePath);
        }
        OnClick();
    }
    /// <summary>
    /// This is a case-sensitive suffix test, so "a.mp4" counts as video while "a.MP4" or
    /// "a.mp4?x=1" is treated as an image.
    /// </summary>
    private bool IsVideoLink(string url)
    {
        if (url.EndsWith("mp4"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Callers treat null as failure and hide the tile. The request is disposed after the callback
    /// returns, so a callback must read texture or bytes before returning.
    /// </summary>
    IEnumerator DownLoad(string url, HandleFinishDownload finishFun)
    {
        var www = new WWW(url);
        yield return www;
        if (finishFun != null && www.error == null)
        {
            finishFun(www);
        }
        else
        {
            finishFun(null);
            Debug.Log("www error  =>   " + www.error);
        }
        www.Dispose();
    }
    private string SaveImageCache(string url,byte[] data)
    {
        // The file name is built from the url hash, the same formula OnClick uses to look up
        // cached files, so the two must stay identical.
        var file = imageCachePath + url.GetHashCode() + ".png";
        System.IO.File.WriteAllBytes(file,data);
        return file;
    }
    private string SaveVideoCache(string url,byte[] data)
    {
        var file = videoCachePath + url.GetHashCode() + ".mp4";
        System.IO.File.WriteAllBytes(file, data);
        return file;
    }
    public void OnClick()
    {
        // On the first call from Start, dataIndex is still -1, so no click is reported.
        if (dataIndex >= 0)
        {
            handleClick();
            XyxManager.Instance.PushToEnablePushData(dataIndex,pushKey);
        }
        var index = XyxManager.Instance.GetEnablePushIndex(pushKey);
        // A negative index means no entry is available, so the whole bound object is switched off.
        if(index<0)
        {
            bindObj.SetActive(false);
            return;
        }
        dataIndex = index;
        xyxItem = XyxManager.Instance.GetPushData(dataIndex, pushKey);
        // Keeps the tile invisible while its content loads; each success path restores
        // showScaleV3.
        bindObj.transform.localScale = Vector3.zero;
        if (IsVideoLink(xyxItem.icon))
        {
            var file = videoCachePath + xyxItem.icon.GetHashCode() + ".mp4";
            // A cached video plays straight from disk, and exposure is reported without any
            // download.
            if (System.IO.File.Exists(file))
            {
                Debug.Log("PushItem OnClick : " + file);
                videoPlayer.enabled = true;
                videoPlayer.url = file;
                XyxManager.Instance.Exposure(xyxItem.adShowUrl, xyxItem.icon);
                bindObj.transform.localScale = showScaleV3;
                return;
            }
        }
        else 
        {
            var filePath = imageCachePath + xyxItem.icon.GetHashCode() + ".png";
            if (System.IO.File.Exists(filePath))
            {
                Debug.Log("PushItem OnClick : " + filePath);
                StartCoroutine(DownLoad("file:///" + filePath,( w => {
                    if (w == null)
                    {
                        bindObj.transform.localScale = Vector3.zero;
                        return;
                    }
                    SetLoadedTexture(w.texture);
                    videoPlayer.enabled = false;
                    XyxManager.Instance.Exposure(xyxItem.adShowUrl, xyxItem.icon);
                    bindObj.transform.localScale = showScaleV3;
                })));
                return;
            }
        }
        // Reached only when the icon is not cached. A video is saved first and played from the
        // saved path, while an image is shown first and then saved.
        StartCoroutine(DownLoad(xyxItem.icon,( w =>{
            Debug.Log("PushItem OnClick22 : " + xyxItem.icon);
            if (w == null)
            {
                bindObj.transform.localScale = Vector3.zero;
                return;
            }
            if (IsVideoLink(xyxItem.icon))
            {
                videoPlayer.url = SaveVideoCache(xyxItem.icon, w.bytes);
                videoPlayer.enabled = true;
            }
            else
            {
                SetLoadedTexture(w.texture);
                videoPlayer.enabled = false;
                SaveImageCache(xyxItem.icon, w.bytes);
            }
            XyxManager.Instance.Exposure(xyxItem.adShowUrl, xyxItem.icon);
            bindObj.transform.localScale = showScaleV3;
        })));
    }
    private void SetLoadedTexture(Texture2D tex)
    {
        if (loadedTexture != null)
        {
            Destroy(loadedTexture);
        }
        loadedTexture = tex;
        rawImage.texture = tex;
    }
    private void handleClick()
    {
        Debug.Log("handleClick : " + dataIndex);
        XyxManager.Instance.handleClick(xyxItem);        
    }
    // Update is called once per frame
    void Update()
    {
        // The VideoPlayer renders into its own texture, so each frame is copied to the RawImage
        // while video is enabled.
        if (!videoPlayer.enabled || videoPlayer.texture == null)
        {
            return;
        }
        rawImage.texture = videoPlayer.texture;
    }
    void OnDestroy()
    {
        if (loadedTexture != null)
        {
            Destroy(loadedTexture);
        }
        // The manager instance is checked because it may already be gone during teardown.
        if (dataIndex >= 0 && XyxManager.Instance)
        {
            XyxManager.Instance.PushToEnablePushData(dataIndex, pushKey);
        }
    }
    void OnApplicationQuit()
    {
        // Resetting the index stops OnDestroy from handing the entry back while the application
        // quits.
        dataIndex = -1;
    }
}
