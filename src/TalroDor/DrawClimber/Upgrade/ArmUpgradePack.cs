/*
 * Singleton asset that picks an ElementSkinUpgrade from its list using a saved player-prefs level,
 * and holds a particle system for upgrades. INIT registers this asset as the instance. GetCurrent
 * returns list.Get at level.value, or null when the level or the list is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
namespace TalroDor.DrawClimber.Upgrade {
    [CreateAssetMenu]
    public class ArmUpgradePack : SOSingleton<ArmUpgradePack> {
        [SerializeField] List<ElementSkinUpgrade>  list = new List<ElementSkinUpgrade>();
        [SerializeField] GlobalPlayerPrefsInt level;
        [SerializeField] public AAParticleSystem particleWhenUpgrading = null;



        public override void INIT() {
            _instance = this;
        }

        ElementSkinUpgrade current
        {
            get {
                if (level == null) return null;
                if (list == null) return null;
                return list.Get(level.value);
            }
        }

        public ElementSkinUpgrade GetCurrent()
        {
            return current;
        }

    }
}
