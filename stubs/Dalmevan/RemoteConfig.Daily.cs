// Stand-in for the DalmevanTune remote config: one item of a type, from the (empty) server items.
using System.Linq;

namespace Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig
{
    public partial class RemoteConfigManager
    {
        public T GetItem<T>() => GetItems<T>().FirstOrDefault();
    }
}
