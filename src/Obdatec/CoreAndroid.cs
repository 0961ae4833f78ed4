/*
 * The channel SDK's Android side of CoreManager: asks the Java side through the Android bridge.
 */
using Obdatec.Extend;

namespace Obdatec
{
    class CoreAndroid : CoreBase
    {
        public override void OpenPrivacyPolicy()
        {
            Singleton<AndroidBridge>.Instance.CallFun("openPrivacyPolicy", new object[0]);
        }
    }
}
