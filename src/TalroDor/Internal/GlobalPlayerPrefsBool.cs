/*
 * Bool setting kept in PlayerPrefsX rather than in the asset. value reads and writes a key built
 * from the asset name, with defaultValue passed as the fallback.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Serialization;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs Bool", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs Bool")]
    public class GlobalPlayerPrefsBool : IGlobalValueSO
    {
        public bool value 
        {
            get { return PlayerPrefsX.GetBool(NAME, defaultValue); }
            set { PlayerPrefsX.SetBool(NAME, value); }
        }
        
        /// <summary>
        /// Renaming the asset changes this key, so values saved under the old name are no longer
        /// found.
        /// </summary>
        string NAME => "GlobalPlayerPrefsBool_" + this.name;

        [SerializeField] private bool defaultValue = true;
    }



}
