/*
 * A theme prefab holding an ordered chain of level markers. DOUpdate, which can run from the
 * context menu and in edit mode, collects child markers in hierarchy order, links each marker to
 * its neighbours and places the connector between each pair. UpdateLevels numbers the markers,
 * then uses the current offset to mark earlier markers completed, that one current and later ones
 * locked. It writes these flags into the matching theme data entries and picks materials.
 * UpdateLevels depends on DOUpdate having filled levels and the before links.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.Internal {
    [ExecuteInEditMode]
    public class IWorldMapTheme : MonoBehaviour {

        public List<IWorldMapLevel> levels;
        public IWorldMapThemeData datas;

        public Material matLocked;
        public Material matCompleted;
        public Material matCurrent;
        public Material matGround;

        /// <summary>
        /// datas.datas needs at least as many entries as levels. With currentLevel 2, markers 0 and
        /// 1 are completed, marker 2 is current and the rest are locked.
        /// </summary>
        public void UpdateLevels(int currentLevelStartCountTMPRO, int currentLevel) {
            UpdateTMProLevel(currentLevelStartCountTMPRO);
            for (int i = 0; i < levels.Count; i++) {
                var mylevel = levels[i];
                // The flags are cleared first so that exactly one state ends up true for each
                // entry.
                datas.datas[i].isCompleted = false;
                datas.datas[i].isCurrent = false;
                datas.datas[i].isLocked = false;
                mylevel.SetData(datas.datas[i]);

                if (i < currentLevel) {
                    datas.datas[i].isCompleted = true;
                    mylevel.SetCylinderRenderer(matCompleted);
                    mylevel.ActivatePartice(false);
                }
                else if (i == currentLevel) {
                    datas.datas[i].isCurrent = true;
                    mylevel.SetCylinderRenderer(matCurrent);
                    mylevel.SetParticleColor(matCurrent.color);
                    mylevel.ActivatePartice(true);
                    if (Application.isPlaying)
                        mylevel.DOAnimScale();
                }
                else {
                    datas.datas[i].isLocked = true;
                    mylevel.SetCylinderRenderer(matLocked);
                    mylevel.ActivatePartice(false);
                }

                // The connector stored on the previous marker gets the completed material when
                // this marker is completed or current, and ground when it is locked. Index 0 has
                // no previous marker.
                if (i >= 1) {
                    if (datas.datas[i].isCompleted) {
                        mylevel.before.SetRendererBetween(matCompleted);
                    }
                    else if (datas.datas[i].isCurrent) {
                        mylevel.before.SetRendererBetween(matCompleted);
                    }
                    else {
                        mylevel.before.SetRendererBetween(matGround);
                    }
                }
            }
        }

        /// <summary>
        /// Labels start at currentLevel + 1, so with 16 the markers read 17, 18 and so on.
        /// </summary>
        public void UpdateTMProLevel(int currentLevel) {
            for (int i = 0; i < levels.Count; i++) {
                levels[i].SetText(currentLevel + i + 1);
            }
        }

        [ContextMenu("DO UPDATE")]
        public virtual void DOUpdate() {
            // Marker order follows the hierarchy order of the children.
            levels = GetComponentsInChildren<IWorldMapLevel>().ToList();
            for (int i = 1; i < levels.Count; i++) {
                levels[i].before = levels[i - 1];
            }
            for (int i = 0; i < levels.Count - 1; i++) {
                levels[i].after = levels[i + 1];
            }

            for (int i = 0; i < levels.Count; i++) {
                var l = levels[i];
                // Fixed local offsets reset the cylinder and connector placement on every pass.
                l.rendererBetweenObstacle.transform.localScale = Vector3.one;
                l.cylinderRenderer.transform.localPosition = new Vector3(0.237f, 1.65f, -0.45f);
                l.rendererBetweenObstacle.transform.localPosition = new Vector3(0.5f, 1.2f, 0);
                l.transform.rotation = Quaternion.identity;

                l.textLevel.transform.localEulerAngles = 90 * Vector3.right;

                if (l.betweenLevel && l.after) {
                    // Flattens the marker onto y = 0 before measuring the gap to the next marker.
                    Vector3 pos = l.transform.position;
                    pos.y = 0;
                    l.transform.position = pos;

                    l.betweenLevel.position = 0.5f * (l.transform.position + l.after.transform.position);
                    l.betweenLevel.localPosition = Vector3.zero;

                    // Aims along the direction to the next marker, then turns -90 degrees about Y
                    // so that the connector's X axis follows that direction.
                    Quaternion newRotation = Quaternion.LookRotation(l.after.transform.position - l.transform.position, l.lookAtVector);
                    newRotation *= Quaternion.Euler(0, -90, 0);
                    l.betweenLevel.rotation = newRotation;
                    // X scale equals the distance to the next marker while Y and Z stay 1, so
                    // markers 3 units apart give a scale of (3, 1, 1).
                    l.betweenLevel.localScale = Vector3.Distance(l.transform.position, l.after.transform.position) * Vector3.right + Vector3.up + Vector3.forward;
                    l.betweenLevel.gameObject.SetActive(true);
                }

                // The last marker has no next neighbour, so its connector is hidden.
                if (l.betweenLevel && !l.after) {
                    l.betweenLevel.gameObject.SetActive(false);
                }
            }
        }
    }
}
