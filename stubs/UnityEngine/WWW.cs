// Stand-in for Unity's WWW download: no network here. A file:// url is read from the disk (its
// bytes, and a texture made of them); any other url ends with an error. Done on the next frame.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly int frame = Time.frameCount;
        public string url { get; }
        public string error { get; }
        public byte[] bytes { get; }
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? "/" + url.Substring(7).TrimStart('/') : null;
            if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = path == null ? "no network: " + url : "file not found: " + path;
        }
        public override bool keepWaiting => Time.frameCount == frame;
        public Texture2D texture => bytes == null ? null : new Texture2D(2, 2) { name = Path.GetFileName(url) };
        public void Dispose() { }
    }
}
