// Stand-in for the SDK's remote config item lists: no server, so no item comes back and the
// assets' own values stand.
using System.Collections.Generic;

namespace Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig
{
    public partial class RemoteConfigManager
    {
        public List<T> GetItems<T>() => new List<T>();
        public List<T> GetSubclassesItems<T>() => new List<T>();
    }
}
