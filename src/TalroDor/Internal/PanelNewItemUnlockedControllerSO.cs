/*
 * Keeps a static instance and chooses which unlocked item to present. Show(list) picks the first
 * item whose type name is not yet in the stored unlocked list. Show(item) records that name, makes
 * a static UI copy of the item's display object and hands it to the registered
 * PanelNewItemUnlocked. The list wrapper must come through Set_listItemsAlreadyUnlocked or the
 * Inspector before either Show does anything.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TalroDor.DrawClimber;
namespace TalroDor.Internal
{
    public class PanelNewItemUnlockedControllerSO : AAMonoBehaviour
    {
        public static PanelNewItemUnlockedControllerSO instance;

        [SerializeField]
        public GameObject myGameObject;

        [SerializeField]
        public PanelNewItemUnlocked panelNewItemUnlocked;

        [SerializeField]
        GlobalPlayerPrefsListString _listItemsAlreadyUnlocked;

        GameObject instantiateObjectToShow;

        void Awake()
        {
            instance = this;
        }
        public void DONewItemPanelLogic(List<Item> allItems)
        {
               Show(allItems);
        }

        /// <summary>
        /// Only the first assignment takes effect; once the field is set, later calls leave it
        /// unchanged.
        /// </summary>
        public void Set_listItemsAlreadyUnlocked(GlobalPlayerPrefsListString l)
        {
            if (_listItemsAlreadyUnlocked == null)
            {
                _listItemsAlreadyUnlocked = l;
            }
        }

        [ContextMenu("Active Container In Editor")]
        void ActiveContainer()
        {
            myGameObject.SetActive(true);
        }

        public void Show(List<Item> items)
        {
            if (items == null) { return; }
            if(_listItemsAlreadyUnlocked == null) { return; }

            List<string> itemsAlreadyUnlocked = _listItemsAlreadyUnlocked.Value;

            if (itemsAlreadyUnlocked == null) { return; }

            // At most one item is shown per call. Example: stored names [A] and items [A, B, C]
            // select B, and the loop stops there.
            foreach (Item itemToShow in items)
            {
                if (itemToShow == null) { continue; }
                if (itemsAlreadyUnlocked.Find(
                    delegate (string s)
                    {
                        return string.Compare(s, itemToShow.itemType.ToString()) == 0;
                    }
                    ) == null)
                {
                    Show(itemToShow);
                    break;
                }
            }
        }

        public void Show(Item itemToShow)
        {
            if (itemToShow == null) { return; }


            List<string> listItemsAlreadyUnlocked = _listItemsAlreadyUnlocked.Value;
            if(listItemsAlreadyUnlocked==null) { return; }

            ITEM_TYPE itemType = itemToShow.itemType;

            if (itemToShow.GetObjectToShowInUI() == null) { return; }

            // The copy is made before the duplicate check, so for an already-unlocked type it is
            // destroyed again below.
            GameObject containerCopy = Instantiate(itemToShow.GetObjectToShowInUI());
            containerCopy.transform.SetParent(null);

            foreach (string s in listItemsAlreadyUnlocked)
            {
                if (string.Compare(s, itemToShow.itemType.ToString()) == 0)
                    {
                    Destroy(containerCopy);
                    return;
                }
            }
            listItemsAlreadyUnlocked.Add(itemType.ToString());
            // Assigns the list back to Value instead of relying only on the in-place Add.
            _listItemsAlreadyUnlocked.Value = listItemsAlreadyUnlocked;

            // Removing rigidbodies here, and disabling colliders below, keeps physics from moving
            // the copy once it sits in the UI.
            foreach (Rigidbody r in containerCopy.transform.GetComponentsInChildren<Rigidbody>())
            {
                Destroy(r);
            }

            ActiveContainer();

            //change layer

            containerCopy.gameObject.layer = LayerMask.NameToLayer("UI");

            // Inactive children are included, so everything under the copy ends up on the UI
            // layer.
            foreach (Transform t in containerCopy.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = LayerMask.NameToLayer("UI");
            }

            //change color

            foreach (MeshRenderer meshRenderer in containerCopy.GetComponentsInChildren<MeshRenderer>(true))
            {
                // Reading material gives each renderer its own instance, and that instance's color
                // is set from the shared material's color.
                meshRenderer.material.color = meshRenderer.sharedMaterial.color;
            }

            foreach (Collider collider in containerCopy.GetComponentsInChildren<Collider>(true))
            {
                collider.enabled = false;
            }

            panelNewItemUnlocked.Show(containerCopy.transform, itemType);
        }
    }
}
