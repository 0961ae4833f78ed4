/*
 * List of strings saved as a PlayerPrefsX string array under a key built from the asset name. Each
 * get returns a fresh List, so changes to it are saved only when it is assigned back to Value.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs LIST<STRING>", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs  LIST<STRING>")]
    public class GlobalPlayerPrefsListString : IGlobalValueSO
    {


        private string[] _Value {  get { return PlayerPrefsX.GetStringArray(NAME); }}
        
        public List<string> Value
        {
            get
            {
               return PlayerPrefsX.GetStringArray(NAME).ToList();
            }
            
            // Assigning null throws from ToArray before anything is saved.
            set { PlayerPrefsX.SetStringArray(NAME, value.ToArray()); }
        }


        string NAME => "GlobalPlayerPrefsLIST<STRING>_" + this.name;
        

    }


}
