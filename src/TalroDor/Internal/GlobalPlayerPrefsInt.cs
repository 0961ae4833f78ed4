/*
 * Int setting stored in PlayerPrefs under a key built from the asset name; when the key is
 * missing, reads return the serialized defaultValue.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs INT", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs INT")]
    public class GlobalPlayerPrefsInt : IGlobalValueSO
    {
        [SerializeField]
        private int defaultValue;

        /// <summary>
        /// Changes only the fallback; it leaves any value already saved under the key untouched.
        /// </summary>
        public void SetDefaultValue(int _value)
        {
            defaultValue = _value;
        }

        public int value 
        {
            get { return PlayerPrefs.GetInt(NAME, defaultValue); }
            set { PlayerPrefs.SetInt(NAME, value); }
        }
        
        string NAME => "GlobalPlayerPrefsInt_" + this.name;
        
        

      
    }


}
