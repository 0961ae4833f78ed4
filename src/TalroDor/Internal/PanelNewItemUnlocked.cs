/*
 * Displays the new-item-unlocked panel. At Start it registers its container and itself with the
 * controller singleton. Show writes the translated label, spins the radial images and mounts the
 * given object under objectToShowParent, and Close destroys that object and hides containerGO. The
 * controller sets its instance in its own Awake, which Unity runs before Start for objects in the
 * loaded scene, so the lookup here finds it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TalroDor.Internal.Localization;
namespace TalroDor.Internal
{
    public class PanelNewItemUnlocked : MonoBehaviour
    {
        [SerializeField]
        Text text;
        [SerializeField]
        GameObject container;

        [SerializeField]
        PanelNewItemUnlockedControllerSO controller;
        [SerializeField]
        GameObject containerGO;
        [SerializeField]
        List<Image> radialImages;
        [SerializeField]
        Transform objectToShowParent;

        [SerializeField]
        GameObject instantiateObjectToShow;

        void _Awake()
        {
            controller = PanelNewItemUnlockedControllerSO.instance;
            containerGO.SetActive(false);
            controller.myGameObject = container;
            controller.panelNewItemUnlocked = this;
        }
        void Start()
        {
            _Awake();

            controller.myGameObject = container;
            controller.panelNewItemUnlocked = this;
        }

        public void Show(Transform objectToShow,DrawClimber.ITEM_TYPE itemType)
        {
            // The item type name is upper-cased before lookup, and underscores in the translated
            // result become spaces before the translated UNLOCKED! is appended.
            string itemTranslated = AALocalizationManager.Translate(itemType.ToString().ToUpper()).ToUpper();
            string unlockedTranslated=AALocalizationManager.Translate("UNLOCKED!").ToUpper();

            text.text = itemTranslated.Replace("_", " ") + " " + unlockedTranslated;
            instantiateObjectToShow = objectToShow.gameObject;

            for ( int i=0;i<radialImages.Count;i++)
            {
                Image radialImage = radialImages[i];

                radialImage.transform.DOKill();

                radialImage.transform.rotation = Quaternion.identity;
                // DOKill stops any earlier spin first. Each image then turns a full circle
                // forever, slower with its index: 5 s for index 0, 8 s for index 1, 11 s for index
                // 2.
                radialImage.transform.DORotate(360 * Vector3.forward, 5 + 3 * i, RotateMode.FastBeyond360)
                        .SetLoops(-1, LoopType.Incremental)
                    .SetEase(Ease.Linear);
            }

            if (objectToShow)
            {
                // With false the local values are kept, and then position and rotation are zeroed
                // and scale is multiplied by 200, so the object's earlier scale still sets its
                // final size.
                objectToShow.SetParent(objectToShowParent, false);
                objectToShow.localPosition = Vector3.zero;
                objectToShow.localEulerAngles = Vector3.zero;
                objectToShow.localScale *= 200;
            }
        }
        public void Close()
        {
            if(instantiateObjectToShow)
            {
                Destroy(instantiateObjectToShow);
            }

            containerGO.SetActive( false);
        }
    }
}
