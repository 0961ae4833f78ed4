/*
 * Float setting stored in Unity PlayerPrefs under a key built from the asset name. No default is
 * passed, so a missing key reads as 0.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs Float", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs Float")]
    public class GlobalPlayerPrefsFloat : IGlobalValueSO
    {
        
        public float value 
        {
            get { return PlayerPrefs.GetFloat(NAME); }
            set { PlayerPrefs.SetFloat(NAME, value); }
        }
        
        string NAME => "GlobalPlayerPrefsFloat_" + this.name;


      
    }


}
