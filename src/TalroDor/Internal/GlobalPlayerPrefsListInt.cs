/*
 * List of ints saved as a PlayerPrefsX int array under a key built from the asset name. Each get
 * builds a fresh List, so changes to it are not saved until it is assigned back to Value.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs LIST<INT>", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs LIST<INT>")]
    public class GlobalPlayerPrefsListInt : IGlobalValueSO
    {


        private string[] _Value {  get { return PlayerPrefsX.GetStringArray(NAME); }}
        
        public List<int> Value
        {
            get
            {
               return PlayerPrefsX.GetIntArray(NAME).ToList();
            }
            set { PlayerPrefsX.SetIntArray(NAME, value.ToArray()); }
        }


        string NAME => "GlobalPlayerPrefsLIST<INT>_" + this.name;
        
     
    }


}
