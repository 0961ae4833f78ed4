/*
 * When the DRAW_ANYWHERE flag is set, this specialization recenters and stretches the drawing
 * plane to cover the screen, then records the plane's scale for the show and hide animations. Its
 * touch overrides only move an optional tracking marker to the pointer and then pass the gesture
 * to the base drawing logic. Arm upgrades replace the prefabs, prefab order, materials and scale
 * that the spline mesh builder uses. Resetting the spline transform can also clear a rigidbody's
 * motion.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static TalroDor.DrawClimber.AAPoolManager;
using DrawClimber = TalroDor.DrawClimber;
using Internal = TalroDor.Internal;
using TMPro;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TalroDor.Internal.Spline
{
    public class AALineDrawingExtrusion : IAALineDrawingExtrusion
    {
        public TextMeshPro text;
        public Rigidbody rigidbody;
        public bool resetRigidBody;
        [HideInInspector]
        public Vector3 drawingPlaneScale;

        public Transform trackingPoint;
        bool showtrackingPoint;

        Material armMat;
        Renderer armRenderer;

        /// <summary>
        /// Resizes the plane before base.Awake runs, so the base setup, including any StartDrawing
        /// from activateOnAwake, sees the final plane transform.
        /// </summary>
        public override void Awake()
        {
            if (DrawClimber.ABTestHandler.isInit && DrawClimber.ABTestHandler.instance.DRAW_ANYWHERE)
            {
                Bounds bound = planeCollider.bounds;
                Vector3 min = camera.WorldToScreenPoint(bound.min);
                Vector3 max = camera.WorldToScreenPoint(bound.max);
                Vector3 center = camera.WorldToScreenPoint(bound.center);
                // The depth is the camera-to-plane distance along z, so the screen center is
                // projected onto the plane's depth rather than onto the near clip plane.
                Vector3 realCenter = camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, Mathf.Abs(camera.transform.position.z - drawingPlane.position.z)));
                drawingPlane.position = realCenter;
                // Each axis is multiplied by the screen size over the plane's projected size. For
                // example, a 1080 px wide screen, a plane spanning 540 px and a scale x of 2 give
                // a new scale x of 4. Y is forced to 1.
                drawingPlane.localScale = new Vector3(Screen.width * drawingPlane.localScale.x / (max.x - min.x), 1, Screen.height * drawingPlane.localScale.z / (max.y - min.y));

                Renderer plane = drawingPlane.GetComponent<Renderer>();
                // The stretched plane is hidden, but its transform stays in place.
                if (plane)
                    plane.enabled = false;
            }

            // Recorded after any stretching, so Show/HideDrawingPlane restore the stretched size
            // rather than the authored one.
            drawingPlaneScale = drawingPlane.localScale;

            base.Awake();
        }

        public void ShowThumbTracking(bool showThumb)
        {
            // Turning the marker off hides it at once. Turning it on shows nothing until the next
            // touch start.
            showtrackingPoint = showThumb;
            if (!showThumb)
            {
                trackingPoint.gameObject.SetActive(false);
            }
        }

        public override void EasyTouchOnOnSwipe(Gesture gesture)
        {
            // The marker moves only while the pointer is inside the screen, edges included. The
            // depth of 4 is measured from the camera.
            if (showtrackingPoint && Input.mousePosition.x >= 0 && Input.mousePosition.x <= Screen.width && Input.mousePosition.y >= 0 && Input.mousePosition.y <= Screen.height)
            {
                trackingPoint.transform.position = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 4));
            }

            base.EasyTouchOnOnSwipe(gesture);
        }

        public override void EasyTouchOnTouchStart(Gesture gesture)
        {
            if (showtrackingPoint && Input.mousePosition.x >= 0 && Input.mousePosition.x <= Screen.width && Input.mousePosition.y >= 0 && Input.mousePosition.y <= Screen.height)
            {
                trackingPoint.gameObject.SetActive(true);
                trackingPoint.transform.position = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 4));
            }
            base.EasyTouchOnTouchStart(gesture);
        }

        public override void EasyTouchOnTouchUp(Gesture gesture)
        {
            if (showtrackingPoint)
            {
                trackingPoint.gameObject.SetActive(false);
            }

            base.EasyTouchOnTouchUp(gesture);
        }

        public override void StartDrawing()
        {
            base.StartDrawing();
        }

        public override void StopDrawing(bool eraseSpline = true)
        {
            base.StopDrawing(eraseSpline);
        }

        public override void SetParentForSpline(Transform parent, bool duplicate = true)
        {
            base.SetParentForSpline(parent, duplicate);
        }

        public override void EraseSpline()
        {
            base.EraseSpline();
        }

        public override void EraseSplinesInTransform(Transform parent)
        {
            base.EraseSplinesInTransform(parent);
        }

        /// <summary>
        /// The prefab list is copied into a new list, so later changes to the list object on the
        /// pack do not reach the mesh builder.
        /// </summary>
        public void UpgradeArm(ElementSkinUpgrade armPack)
        {
            meshAlongSpline.meshPrefab = new List<GameObject>(armPack.armsGameObjects);
            meshAlongSpline.prefabMode = armPack.prefabOrder;
            if (armPack.armsMaterials.Count > 0)
            {
                // Materials are cycled by index. For example, 3 prefabs and 2 materials give
                // materials 0, 1, 0. Colors are applied only inside this branch, so they are
                // ignored when the pack has no materials.
                for (int i = 0; i < meshAlongSpline.meshPrefab.Count; i++)
                {
                    armMat = armPack.armsMaterials[i % armPack.armsMaterials.Count];
                    armRenderer = meshAlongSpline.meshPrefab[i].GetComponent<Renderer>();
                    // When colors are present, each prefab gets its own copy of the material so
                    // tinting it leaves the pack's material untouched. Otherwise the pack's
                    // material is assigned directly.
                    armRenderer.sharedMaterial = armPack.armsColors.Count > 0 ? new Material(armMat) : armMat;
                    if (armPack.armsColors.Count > 0)
                        armRenderer.sharedMaterial.color = armPack.armsColors[i % armPack.armsColors.Count];
                }
            }
            // Only the stored scale changes here, and it is used by later Awake calls and by
            // duplicated splines. The current meshAlongSpline.scale is not set.
            meshScale = armPack.armScale;
        }

        public void HideDrawingPlane(bool animation)
        {
            // Shrinks Z to 0 over 0.25 s, then deactivates the camera and reasserts the final
            // scale. The instant path leaves the camera active.
            if (animation)
                drawingPlane.DOScaleZ(0, .25f).SetEase(Ease.OutQuad).OnComplete(() => { camera.gameObject.SetActive(false); drawingPlane.localScale = new Vector3(drawingPlaneScale.x, 1, 0); });
            else
                drawingPlane.localScale = new Vector3(drawingPlaneScale.x, 1, 0);
        }

        public void ShowDrawingPlane(bool animation)
        {
            if (animation)
                drawingPlane.DOScaleZ(drawingPlaneScale.z, .25f).SetEase(Ease.OutQuad).OnComplete(() => { drawingPlane.localScale = new Vector3(drawingPlaneScale.x, 1, drawingPlaneScale.z); });
            else
                drawingPlane.localScale = new Vector3(drawingPlaneScale.x, 1, drawingPlaneScale.z);
        }

        public override void ResetSplineTransform()
        {
            base.ResetSplineTransform();
            // Runs only when the flag is set and a rigidbody is assigned. The body becomes dynamic
            // again with zero linear and angular velocity.
            if (resetRigidBody && rigidbody != null)
            {
                rigidbody.isKinematic = false;
                rigidbody.angularVelocity = Vector3.zero;
                rigidbody.velocity = Vector3.zero;
            }
        }

        private void OnDestroy()
        {
            // Kills the plane's tweens without completing them, so the hide callback that disables
            // the camera does not run after destruction.
            if (drawingPlane) drawingPlane.DOKill(false);
        }
    }
}
