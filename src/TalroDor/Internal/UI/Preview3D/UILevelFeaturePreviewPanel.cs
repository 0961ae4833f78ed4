/*
 * Shows a spinning 3D preview of a level portion inside a UI panel. UILevelFeaturePreviewPanel
 * opens in a next or later mode and passes the prefab to the matching UIFeatureElement. That
 * element instantiates a copy, strips its physics, moves it onto the preview layer, scales and
 * centers it under a rotating container, and titles it from the portion's feature name. Show never
 * clears earlier copies; the panel's Hide destroys every child of both elements' parents, in play
 * mode only.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TalroDor.DrawClimber;
using TalroDor;

namespace TalroDor.Internal.UI.Preview3D
{
    public class UIFeatureElement : MonoBehaviour
    {
        [SerializeField]
        GlobalPlayerPrefsListString nextFeaturesUsed;
        [SerializeField]
        Camera cam;
        [SerializeField]
        RawImage rawImage;

        [SerializeField]
        Transform objectToShowParent;

        [SerializeField]
        TMP_Text title;

        public void CleanChildOfObjectToShowParent()
        {
			// Children are gathered into a list first and destroyed only afterwards, through
			// SUtil.DestroyIfInPlayMode.
			List<Transform> goToDestroy = new List<Transform>();

			foreach (Transform temp in objectToShowParent)
			{
				goToDestroy.Add(temp);
			}

			foreach (Transform temp in goToDestroy)
			{
                SUtil.DestroyIfInPlayMode(temp.gameObject);
			}
        }
		
        public void Show(GameObject toSpawn, bool isNext)
		{
            gameObject.SetActive(true);
			objectToShowParent.gameObject.SetActive(true);

            // toSpawn needs a LevelPortion on its root or this line throws; e.g. feature "spikes"
            // with isNext gives NEW, "SPIKES" PORTION and UNLOCKED on three lines.
            if (isNext)
            {
                title.SetText("NEW\n\"" + toSpawn.GetComponent<LevelPortion>().PORTION_FEATURE.value.ToUpper() + "\" PORTION" + "\nUNLOCKED");
            }
            else
            {
                title.SetText("NEW\n\"" + toSpawn.GetComponent<LevelPortion>().PORTION_FEATURE.value.ToUpper() + "\" PORTION");
            }

            GameObject go = Instantiate(toSpawn);

			go.transform.SetParent(null);
            // InitPortion runs on the detached copy before its physics components are removed.
            go.GetComponent<LevelPortion>().InitPortion();

			objectToShowParent.gameObject.SetActive(true);
			go.gameObject.SetActive(true);
			go.gameObject.layer = LayerMask.NameToLayer("UI_FEATURE_3D_REVIEW");
            // The true argument includes inactive children, and the result also contains the root
            // itself.
            foreach (Transform temp in go.GetComponentsInChildren<Transform>(true))
            {
				temp.gameObject.layer = LayerMask.NameToLayer("UI_FEATURE_3D_REVIEW");
            }

            // Joints are destroyed before the Rigidbodies they attach to; colliders are only
            // disabled.
            foreach (Joint temp in go.transform.GetComponentsInChildren<Joint>(true))
			{
				Destroy(temp);
			}

			foreach (Rigidbody temp in go.transform.GetComponentsInChildren<Rigidbody>(true))
			{
				Destroy(temp);
			}

			foreach (Collider temp in go.GetComponentsInChildren<Collider>(true))
			{
				temp.enabled = false;
			}

			// An identity local transform puts the rotation pivot at the parent's origin.
			GameObject rotationContainer = new GameObject("rotationContainer");
            rotationContainer.transform.SetParent(objectToShowParent);
            rotationContainer.transform.localScale = Vector3.one;
            rotationContainer.transform.localPosition = Vector3.zero;
            rotationContainer.transform.localEulerAngles = Vector3.zero;

            go.transform.SetParent(rotationContainer.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale *= 600f;

			// Bounds are measured after scaling, and the copy is shifted by the gap between its
			// pivot and its visual center, e.g. a pivot at (0,0,0) and a center at (0,2,0) move it
			// to (0,-2,0).
			Bounds bounds = GetBounds(go);
			Vector3 center = go.transform.position;
			go.transform.position = (center - (bounds.center - center));

            // Rotating 5 degrees per 0.1 s with incremental, endless, linear loops gives 50
            // degrees per second around Y.
            rotationContainer.transform.DOLocalRotate(Vector3.up * 5f, 0.1f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		}

		public static Bounds GetBounds(GameObject obj)
		{
			Bounds bounds = new Bounds();
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();

            print("Renderer " + renderers.Length);

			// Seeding from the first enabled renderer keeps the default zero box at the origin out
			// of the result; with no enabled renderer, that zero box is returned. Inactive objects
			// are skipped.
			if (renderers.Length > 0)
			{
				foreach (Renderer temp in renderers)
				{
					if (temp.enabled)
					{
					    bounds = temp.bounds;
					    break;
					}
				}

				foreach (Renderer temp in renderers)
				{
					if (temp.enabled)
					{
					    bounds.Encapsulate(temp.bounds);
					}
				}
			}

            return bounds;
		}
    }

    public class UILevelFeaturePreviewPanel : UIPanelContainer
    {

        [SerializeField]
        UIFeatureElement nextFeature;

        [SerializeField]
        UIFeatureElement laterFeature;

        void Awake()
        {
            Hide();
            canvasGroup.gameObject.SetActive(false);
        }

        public void DOOPENLevelFeaturePreviewPanel(GameObject toSpawn)
        {
            canvasGroup.gameObject.SetActive(true);
            Show(1f, false, false);

            //if we have next features !
            if (nextFeature)
            {
                nextFeature.Show(toSpawn, true);
            }
        }

        public void DOOPENLevelFeaturePreviewPanelLATER(GameObject toSpawn)
        {
            canvasGroup.gameObject.SetActive(true);
            Show(1f, false, false);

            if (laterFeature)
            {
                laterFeature.Show(toSpawn, false);
            }
        }

        public void DOCLOSELevelFeaturePreviewPanel()
        {
            Hide();
            canvasGroup.gameObject.SetActive(false);
        }

        public override void Hide()
        {
            // Outside play mode this returns before base.Hide as well.
            if (!Application.isPlaying)
                return;

            if (nextFeature)
            {
                nextFeature.CleanChildOfObjectToShowParent();
            }

            if (laterFeature)
            {
                laterFeature.CleanChildOfObjectToShowParent();
            }
            
            base.Hide();

        }
    }

}
