// Stand-in for the cross-promo SDK (XyxManager, XYXItem): no server. Its ad lists, by key, are read
// at Awake from the local JSON file that the setting adListFile names ({"adlist": [{"icon": url,
// "adShowUrl": url}, ...]}); none when no file is named. An entry handed out is off the list until
// it is handed back (then it comes last); exposures and clicks are printed and kept.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Wb.Extend
{
    public class XYXItem
    {
        public string icon;
        public string adShowUrl;
    }

    public class XyxManager : MonoBehaviour
    {
        public static string adListFile;
        public static XyxManager Instance { get; private set; }
        Dictionary<string, List<XYXItem>> lists = new Dictionary<string, List<XYXItem>>();
        readonly Dictionary<string, List<int>> free = new Dictionary<string, List<int>>();
        public readonly List<string> exposures = new List<string>(), clicks = new List<string>();

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            if (!string.IsNullOrEmpty(adListFile) && File.Exists(adListFile))
                lists = JsonSerializer.Deserialize<Dictionary<string, List<XYXItem>>>(File.ReadAllText(adListFile), new JsonSerializerOptions { IncludeFields = true });
        }

        List<int> Enabled(string key)
        {
            if (!free.TryGetValue(key, out var list))
                free[key] = list = Enumerable.Range(0, lists.TryGetValue(key, out var items) ? items.Count : 0).ToList();
            return list;
        }

        public int GetEnablePushIndex(string key)
        {
            var list = Enabled(key);
            if (list.Count == 0) return -1;
            int index = list[0];
            list.RemoveAt(0);
            return index;
        }

        public void PushToEnablePushData(int index, string key)
        {
            if (!Enabled(key).Contains(index)) Enabled(key).Add(index);
        }

        public XYXItem GetPushData(int index, string key) => lists[key][index];

        public void Exposure(string adShowUrl, string icon)
        {
            exposures.Add(icon);
            Debug.Log("[Xyx] exposure " + icon + " " + adShowUrl);
        }

        public void handleClick(XYXItem item)
        {
            clicks.Add(item.icon);
            Debug.Log("[Xyx] click " + item.icon);
        }
    }
}
