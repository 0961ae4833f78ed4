/*
 * Asset holding the ordered theme list and the number of levels per theme.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalroDor.Internal {
    public class IWorldMapData : ScriptableObject {
        public List<IWorldMapThemeData> themeDatas;
        public int levelsByTheme = 8;
    }
}
