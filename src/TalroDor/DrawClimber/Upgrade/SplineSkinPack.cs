/*
 * Singleton asset that picks the current SplineSkin from its list using a saved player-prefs
 * level. INIT registers this asset as the instance. GetCurrent returns list.Get at level.value, or
 * null when the level or list is missing or the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal;
using TalroDor.Internal.Settings;





namespace TalroDor.DrawClimber.Upgrade {
    [CreateAssetMenu]
    public class SplineSkinPack : SOSingleton<SplineSkinPack> {
        [SerializeField] List<SplineSkin>  list = new List<SplineSkin>();
        [SerializeField] GlobalPlayerPrefsInt level;

        public override void INIT() {
            _instance = this;
        }
        SplineSkin current
        {
            get {
                if (level == null) return null;
                if (list == null) return null;
                if (list.Count == 0) return null;
                return list.Get(level.value);
            }
        }

        public SplineSkin GetCurrent()
        {
            return current;
        }

    }
}
