/*
 * Pairs a theme prefab with the state entries of its levels, one per marker.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalroDor.Internal {
    public class IWorldMapThemeData : ScriptableObject {
        public IWorldMapTheme prefab;
        public List<IThemeData> datas;
    }
}
