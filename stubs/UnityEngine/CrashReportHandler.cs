// Stand-in for Unity's CrashReportHandler: no crash reporting; the metadata is kept.
using System.Collections.Generic;

namespace UnityEngine.CrashReportHandler
{
    public static partial class CrashReportHandler
    {
        public static uint logBufferSize;
        static readonly Dictionary<string, string> metadata = new Dictionary<string, string>();
        public static void SetUserMetadata(string key, string value) => metadata[key] = value;
    }
}
