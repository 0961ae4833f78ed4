// Stand-in for Unity's UnityWebRequest.Get: no network here. A local path or file:// url is read
// from the disk when sent; anything else ends with an error.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation { }

    public partial class UnityWebRequest : IDisposable
    {
        readonly string url;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string path = url.StartsWith("file://") ? "/" + url.Substring(7).TrimStart('/') : url;
            if (!url.Contains("://") || url.StartsWith("file://"))
            {
                if (File.Exists(path)) downloadHandler.text = File.ReadAllText(path);
                else error = "file not found: " + path;
            }
            else error = "no network: " + url;
            return new UnityWebRequestAsyncOperation { doneField = true, progressField = 1f };
        }

        public void Dispose() { }
    }
}
