// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass): no Java VM here, so
// every call is a no-op and every answer the type's default, except the player activity
// (UnityPlayer.currentActivity, see UnityPlayerActivity.cs), whose "showAds" plays a video ad,
// and the phone's SDK_INT.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T Call<T>(string methodName, params object[] args) => ActivityCall<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => StaticField<T>(fieldName);
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
