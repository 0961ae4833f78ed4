/*
 * Component, active in edit mode too, that tags an object with an item type and holds a separate
 * GameObject for the UI to show.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [System.Serializable]
    [ExecuteInEditMode]
    public class  Item : MonoBehaviour
    {
	
		[SerializeField]
		public ITEM_TYPE itemType;

        [SerializeField]
        public GameObject gameObjectToShowInUI;

        public GameObject GetObjectToShowInUI()
        {
            return gameObjectToShowInUI;
        }
    }

}
