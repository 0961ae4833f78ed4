/*
 * Lays a row of prefab instances along a Bezier curve and, in play mode, moves them along it like
 * a conveyor belt. UpdateMeshPrefab measures each prefab, picks a prefab for each slot and sets
 * the gaps between slots. Build asks the curve for the matching points, instantiates one part per
 * point, gives each part the control points of its segment and applies a show/hide pattern.
 * DoUpdate advances one shared progress value, catmullPos, from 0 to 1 for every part at once; on
 * each wrap it shifts every object one segment along and recycles the object that left the end. A
 * sideways sine wave and start/end scaling can be added on top, and nothing moves until Start has
 * run Build.
 */
using System.Collections.Generic;
using DG.Tweening;

namespace TalroDor.DrawClimber {
    using UnityEngine;
    using UnityEngine.Rendering;
    using Internal.Spline;
    using SymmetryDrawing;


    public class Treadmill : MonoBehaviour {
        /// <summary>
        /// Chooses how GetPrefabIndex picks the prefab for each next slot: in order, back and
        /// forth, at random, or first/middle/last.
        /// </summary>
        public PREFAB_MODE prefabMode;

        /// <summary>
        /// UpdateMeshPrefab removes null entries from this list in place. Each prefab needs a
        /// Renderer in its children, because that renderer's bounds give the slot length.
        /// </summary>
        public List<GameObject> meshPrefab = null;
        List<Vector3> rendererBoundList = new List<Vector3>();

        /// <summary>
        /// Per-prefab scale: scale times the prefab's own local scale. UpdateMeshPrefab rebuilds
        /// it, and it is indexed by prefab index, not by part.
        /// </summary>
        [HideInInspector]
        public List<Vector3> prefabScaleList;

        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.one;

        public BezierCurve bezierCurve;

        /// <summary>
        /// doStretch spreads the leftover curve length over the gaps, doRotate turns parts along
        /// the curve tangent, and doAnimation makes the parts travel.
        /// </summary>
        public bool doStretch;
        public bool doRotate;
        public bool doAnimation = false;

        /// <summary>
        /// Gap added after each prefab's width before world scaling. A negative value also replaces
        /// the first part's offset from the curve start with its absolute value.
        /// </summary>
        public float spawnDist = 1.0f;

        /// <summary>
        /// Progress per second of fixed time within each segment. Its sign picks the direction of
        /// travel and how Build assigns control points.
        /// </summary>
        public float AnimationSpeed = 1.0f;
        /// <summary>
        /// While catmullPos is within scaleTimeRatio of either end, the front part and the last
        /// part are scaled between this value and full size.
        /// </summary>
        public Vector3 scaleAtStartEnd = Vector3.one;
        public float scaleTimeRatio = 1.0f;

        public float velocityRatio = 0.0f;
        public float velocityDuration = 0.5f;

        /// <summary>
        /// Show/hide pattern applied to parts in turn and repeated. Only "1" shows a part; any
        /// other token hides it. Tokens are comma separated, or dot separated when there is no
        /// comma, so "1,1,0" hides every third part.
        /// </summary>
        public string hideObjectList = "1,1,1,1";

        public bool showUnusedPartAtStart = false;
        public bool showUnusedPartAtEnd = false;


        /// <summary>
        /// Only the highest set bit is used, turned into a layer index by ToLayer, and only
        /// non-trigger colliders are changed.
        /// </summary>
        public LayerMask layerForColliders;
        public PhysicMaterial physicMaterialForColliders;

        public bool castShadows;
        public bool receiveShadows = true;

        /// <summary>
        /// When set, Start builds only if the parent Level has a Player among its children.
        /// </summary>
        public bool onPlayerLevelOnly = false;
        bool isPlayer = false;

        /// <summary>
        /// Wave settings: wavePos shifts the phase by a distance, waveLength is degrees of phase
        /// per world unit, waveSpeed is degrees per second, and waveSmoothRatio is the fraction of
        /// the curve at each end over which the amplitude fades.
        /// </summary>
        public bool doWaveAnimation = false;
        public float wavePos = 0f;
        public float waveSmoothRatio;
        /// <summary>
        /// Set by UpdateMeshPrefab to splineLength * waveSmoothRatio.
        /// </summary>
        float waveSmoothLength = 0f;

        public float waveAmplitude = 1f;
        public float waveLength = 1f;
        public float waveSpeed = 1f;
        float waveLengthRatio = 1f;
        List<Vector3> newWavePos;
        /// <summary>
        /// UpdateMeshPrefab sets this to -1, so the first wave update stores the current level time
        /// as the start of the wave clock.
        /// </summary>
        float waveTimer = 0f;


        bool[] hideObjectArray;
        /// <summary>
        /// Persists after Build so that each part entering during animation continues the pattern
        /// where it stopped.
        /// </summary>
        int hideObjectIndex = 0;

        /// <summary>
        /// Kept in curve order: entry i always holds segment i. During animation the objects move
        /// through the entries, while segment data is copied back so this order holds.
        /// </summary>
        List<TreadmillPart> treadmillPartsList;
        private Vector3 tmpPoint;
        Vector3 side1, side2, Perpendicular;
        List<int> prefabIndex;
        /// <summary>
        /// lengths holds one slot length per prefab. spawnLengths holds one centre-to-centre gap
        /// per spawned part and starts with 0, because the first part has no predecessor.
        /// </summary>
        List<float> lengths, spawnLengths;

        Renderer renderer;

        float splineLength = 0;
        float currentLength = 0;

        Vector3 orientation;

        public void Start() {
            // If no Level is found, isPlayer keeps its previous value, which is false unless set
            // earlier.
            if (onPlayerLevelOnly) {
                Level level = GetComponentInParent<Level>();

                if (level) {
                    if (level.gameObject.GetComponentInChildren<Player>()) {
                        isPlayer = true;

                    } else {
                        isPlayer = false;
                    }
                }
            }
            
            if (Application.isPlaying) {
                if (!onPlayerLevelOnly || onPlayerLevelOnly && isPlayer) {
                    Build();
                    // Forward travel starts at the beginning of each segment (0). Backward travel,
                    // and also a speed of exactly zero, start at 1.
                    if (AnimationSpeed > 0)
                        catmullPos = 0;
                    else
                        catmullPos = 1;
                    if (doAnimation || doWaveAnimation) {
                        isStarted = true;
                    }
                }
            }
        }

        /// <summary>
        /// Moves all parts one step. Progress advances by Time.fixedDeltaTime * AnimationSpeed on
        /// every call, whatever the real time between calls.
        /// </summary>
        public void DoUpdate() {
            if (!isStarted || (!doAnimation && !doWaveAnimation) )
                return;

            // Build leaves the list empty when the curve gave fewer than two points.
            if (treadmillPartsList.Count == 0)
                return;
            

            if (doAnimation) {
                catmullPos += Time.fixedDeltaTime * AnimationSpeed;

                // When progress passes 1, every object has reached the start of the next segment.
                // The last object moves to entry 0, each entry copies the segment data of the
                // entry after it, and the old last segment is restored from the snapshot. Entry i
                // therefore still holds segment i while each object sits one segment further on,
                // and the object that left the end reappears at the start of segment 0. Only one
                // shift happens per call, however far past 1 progress went.
                if (catmullPos > 1f) {
                    partID = treadmillPartsList.Count - 1;

                    catmullPos = Mathf.Repeat(catmullPos, 1);

                    // Snapshot into the spare part before the entries overwrite one another.
                    treadmillPartTMP1.CopyPart(treadmillPartsList[partID]);

                    treadmillPartTMP2 = treadmillPartsList[partID];
                    treadmillPartsList.RemoveAt(partID);

                    treadmillPartsList.Insert(0, treadmillPartTMP2);

                    for (int i = 0; i < partID; i++) {
                        treadmillPartsList[i].CopyPart(treadmillPartsList[i + 1]);
                        treadmillPartsList[i].rigidbody.position = treadmillPartsList[i].startPos;
                    }

                    treadmillPartsList[partID].CopyPart(treadmillPartTMP1);
                    treadmillPartsList[partID].rigidbody.position = treadmillPartsList[partID].startPos;

                    // The object that just entered at the front takes the next pattern value.
                    prefabInstance = treadmillPartsList[0].gameObject;
                    if (!hideObjectArray[hideObjectIndex]) {
                        prefabInstance.SetActive(false);
                    } else {
                        prefabInstance.gameObject.SetActive(true);
                    }

                    hideObjectIndex++;
                    if (hideObjectIndex > hideObjectArray.Length - 1) {
                        hideObjectIndex = 0;
                    }
                } else if (catmullPos < 0) {
                    catmullPos = Mathf.Repeat(catmullPos, 1);

                    treadmillPartTMP1.CopyPart(treadmillPartsList[0]);

                    treadmillPartTMP2 = treadmillPartsList[0];
                    treadmillPartsList.RemoveAt(0);

                    treadmillPartsList.Add(treadmillPartTMP2);

                    for (int i = treadmillPartsList.Count - 1; i > 0; i--) {
                        treadmillPartsList[i].CopyPart(treadmillPartsList[i - 1]);
                        treadmillPartsList[i].rigidbody.position = treadmillPartsList[i].endPos;
                    }

                    treadmillPartsList[0].CopyPart(treadmillPartTMP1);
                    treadmillPartsList[0].rigidbody.position = treadmillPartsList[0].endPos;

                    prefabInstance = treadmillPartsList[treadmillPartsList.Count - 1].gameObject;
                    if (!hideObjectArray[hideObjectIndex]) {
                        prefabInstance.SetActive(false);
                    } else {
                        prefabInstance.gameObject.SetActive(true);
                    }

                    hideObjectIndex++;
                    if (hideObjectIndex > hideObjectArray.Length - 1) {
                        hideObjectIndex = 0;
                    }
                }

                // Front part grows in and last part shrinks out. With scaleTimeRatio 0.25,
                // scaleAtStartEnd zero and catmullPos 0.1, the front gets 1 - 0.4 = 0.6, and
                // Map01(0.6, 1, 0) = 0.4 of its prefab scale. From catmullPos 0.25 on it is full
                // size.
                if (treadmillPartsList[0].gameObject.activeSelf) {
                    treadmillPartsList[0].rigidbody.transform.localScale = Vector3.Scale(treadmillPartsList[0].prefabScale, Vector3Map01(1 - Mathf.Clamp01(catmullPos / scaleTimeRatio), Vector3.one, scaleAtStartEnd));
                }

                if (treadmillPartsList[treadmillPartsList.Count - 1].gameObject.activeSelf) {
                    treadmillPartsList[treadmillPartsList.Count - 1].rigidbody.transform.localScale = Vector3.Scale(treadmillPartsList[treadmillPartsList.Count - 1].prefabScale, Vector3Map01(1 - Mathf.Clamp01((1 - catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd));
                }
            }

            // Rebuilt on every call. It is filled only when waves are on.
            newWavePos = new List<Vector3>();
            if (doWaveAnimation) {
                tangents = new Vector3[treadmillPartsList.Count];
                if (waveTimer < 0) {
                    waveTimer = Time.timeSinceLevelLoad;
                }
                float targetLength = 0;
                spawnLength = 0;
                for (int i = 0; i < treadmillPartsList.Count; i++) {
                    // Distance used for wave phase and fade: the sum of the earlier gaps plus this
                    // part's gap scaled by progress.
                    targetLength = spawnLength + spawnLengths[i] * catmullPos;

                    tangents[i] = treadmillPartsList[i].GetTangent(catmullPos).normalized;
                    // The tangent turned a quarter turn in the XY plane, so the wave displaces
                    // parts within that plane.
                    perpendicular = new Vector3(tangents[i].y, -tangents[i].x, 0);

                    // Sine ease over the smoothed ends. With splineLength 10 and waveSmoothRatio
                    // 0.2 the ramp is 2 long. A distance of 1 gives sin(π/4) ≈ 0.71, and a
                    // distance of 9 gives sin((1 - 0.5)·π/2) ≈ 0.71.
                    if (targetLength < splineLength * waveSmoothRatio) {
                        waveLengthRatio = Mathf.Sin(targetLength / waveSmoothLength * Mathf.PI * 0.5f);
                    } else if (targetLength > splineLength - waveSmoothLength) {
                        waveLengthRatio = Mathf.Sin((1 - (targetLength - (splineLength - waveSmoothLength)) / waveSmoothLength) * Mathf.PI * 0.5f);
                    } else {
                        waveLengthRatio = 1;
                    }
                    // The phase is in degrees, and % 360 keeps it bounded. Dividing by
                    // lossyScale.x and then multiplying by it keeps the wave's shape when the
                    // treadmill is scaled.
                    newWavePos.Add(perpendicular * (Mathf.Sin((((wavePos + targetLength) * waveLength) / transform.lossyScale.x + (Time.timeSinceLevelLoad - waveTimer) * waveSpeed) % 360 * Mathf.Deg2Rad) * waveAmplitude * transform.lossyScale.x * waveLengthRatio));
                    spawnLength += spawnLengths[i];
                }

                if (doRotate) {
                    for (int i = 0; i < treadmillPartsList.Count; i++) {
                        if (treadmillPartsList[i].gameObject.activeSelf) {
                            // Turns the part's up axis onto the tangent, then applies the extra
                            // rotation (z plus 90), the prefab's own rotation and the treadmill's
                            // rotation.
                            treadmillPartsList[i].rigidbody.MoveRotation(Quaternion.FromToRotation(transform.up, tangents[i]) * Quaternion.Euler(new Vector3(rotation.x, rotation.y, (rotation.z + 90))) * treadmillPartsList[i].prefabRotation * transform.rotation);
                        }


                    }
                }

                for (int i = 0; i < treadmillPartsList.Count; i++) {
                    if (treadmillPartsList[i].gameObject.activeSelf) {
                        treadmillPartsList[i].rigidbody.MovePosition(treadmillPartsList[i].GetCurvePosition(catmullPos) + newWavePos[i]);
                    }
                }

                // Returning here skips the plain position loop below, since positions were already
                // set with the wave offset.
                return;
            } else {
                if (doRotate) {
                    for (int i = 0; i < treadmillPartsList.Count; i++) {
                        if (treadmillPartsList[i].gameObject.activeSelf) {
                            tangent = treadmillPartsList[i].GetTangent(catmullPos).normalized;

                            treadmillPartsList[i].rigidbody.MoveRotation(Quaternion.FromToRotation(transform.up, tangent) * Quaternion.Euler(new Vector3(rotation.x, rotation.y, (rotation.z + 90))) * treadmillPartsList[i].prefabRotation * transform.rotation);
                        }

                    }
                }
            }

            // Inactive parts are skipped here, but on a wrap their rigidbody position is still
            // set, so they stay on their segment.
            for (int i = 0; i < treadmillPartsList.Count; i++) {
                if (treadmillPartsList[i].gameObject.activeSelf) {
                    treadmillPartsList[i].rigidbody.MovePosition(treadmillPartsList[i].GetCurvePosition(catmullPos));
                }

            }
        }

        /// <summary>
        /// Linear map from the range [x1,x2] to [y1,y2], extrapolating outside it. Map(5, 0, 10,
        /// 100, 200) gives 150.
        /// </summary>
        public static float Map(float x, float x1, float x2, float y1, float y2) {
            float a = (y2 - y1) / (x2 - x1);
            float b = y1 - (a * x1);
            return a * x + b;
        }

        public static float Map01(float x, float y1, float y2) {
            return Map(x, 0, 1, y1, y2);
        }


        /// <summary>
        /// Applies Map01 to each component separately: x = 0 gives a and x = 1 gives b.
        /// </summary>
        public static Vector3 Vector3Map01(float x, Vector3 a, Vector3 b) {
            Vector3 result = new Vector3();

            result.x = Map01(x, a.x, b.x);
            result.y = Map01(x, a.y, b.y);
            result.z = Map01(x, a.z, b.z);

            return result;
        }

        void OnDestroy() {
            // Cleared first, so DoUpdate returns at once even if it is called again after this.
            isStarted = false;
            Clear();
        }

        /// <summary>
        /// Destroys any earlier parts, parses the pattern, measures the prefabs, gets one point per
        /// slot from the curve, instantiates and configures a part per point, and finally sets
        /// aside the spare part and applies the pattern.
        /// </summary>
        public void Build() {
            Clear();

            // Clear has just reset built, so this block runs on every call.
            if (!built) {
                string[] hideObjectArrayString = hideObjectList.Split(char.Parse(","));

                if (hideObjectArrayString.Length == 1)
                    hideObjectArrayString = hideObjectList.Split(char.Parse("."));

                hideObjectArray = new bool[hideObjectArrayString.Length];

                for (int i = 0; i < hideObjectArrayString.Length; i++) {
                    if (hideObjectArrayString[i] == "1") {
                        hideObjectArray[i] = true;
                    } else {
                        hideObjectArray[i] = false;
                    }
                }

                hideObjectIndex = 0;

                built = true;

                treadmillPartsList = new List<TreadmillPart>();

                UpdateMeshPrefab();

                // Gets a copy of the gaps, so changes made by the curve don't reach spawnLengths.
                List<Vector3> points = bezierCurve.CurveExtract(new List<float>(spawnLengths), doStretch);

                if (points.Count < 2)
                    return;

                spawnLength = 0;

                for (int i = 0; i < points.Count; i++) {
                    // Instances are created only in play mode.
                    if (Application.isPlaying)
                        prefabInstance = Instantiate(meshPrefab[prefabIndex[i]]);


                    // Shadow settings reach every renderer in the instance, including inactive
                    // ones.
                    tmpRenderers = prefabInstance.GetComponentsInChildren<Renderer>(true);

                    for (int j = 0; j < tmpRenderers.Length; j++) {
                        if (castShadows) {
                            tmpRenderers[j].shadowCastingMode = ShadowCastingMode.On;
                        } else {
                            tmpRenderers[j].shadowCastingMode = ShadowCastingMode.Off;
                        }

                        tmpRenderers[j].receiveShadows = receiveShadows;
                    }

                    if (((int)layerForColliders > 0) || physicMaterialForColliders != null) {
                        tmpColliders = prefabInstance.GetComponentsInChildren<Collider>(true);

                        if (((int)layerForColliders > 0)) {
                            for (int j = 0; j < tmpColliders.Length; j++) {
                                if (!tmpColliders[j].isTrigger) {
                                    tmpColliders[j].gameObject.layer = ToLayer(layerForColliders.value);
                                }
                            }
                        }

                        if (physicMaterialForColliders != null) {
                            for (int j = 0; j < tmpColliders.Length; j++) {
                                if (!tmpColliders[j].isTrigger) {
                                    tmpColliders[j].sharedMaterial = physicMaterialForColliders;
                                }
                            }
                        }
                    }

                    // Parenting happens first so the local scale below is relative to the
                    // treadmill.
                    prefabInstance.transform.SetParent(transform);
                    prefabInstance.transform.position = points[i];
                    prefabInstance.transform.localScale = prefabScaleList[prefabIndex[i]];

                    // Backward travel: each part runs from the previous point to its own point.
                    // Part 0 gets v1 == v2, a zero-length segment, and is later taken out as the
                    // spare. The outer points are null where the curve has none.
                    if (AnimationSpeed < 0) {
                        if (i - 2 > -1) {
                            v0 = points[i - 2];
                        } else {
                            v0 = null;
                        }


                        if (i - 1 > -1) {
                            v1 = points[i - 1];
                        } else {
                            v1 = points[i];
                        }


                        v2 = points[i];

                        if ((i + 1) < points.Count) {
                            v3 = points[i + 1];
                        } else {
                            v3 = points[i];
                        }
                        treadmillPartTMP1 = prefabInstance.GetComponentInChildren<TreadmillPart>(true);
                    } else {
                        // Forward travel: each part runs from its own point to the next. The last
                        // part gets v1 == v2 and becomes the spare.
                        if (i - 1 > -1) {
                            v0 = points[i - 1];
                        } else {
                            v0 = null;
                        }


                        v1 = points[i];

                        if ((i + 1) < points.Count) {
                            v2 = points[i + 1];
                        } else {
                            v2 = points[i];
                        }

                        if ((i + 2) < points.Count) {
                            v3 = points[i + 2];
                        } else {
                            v3 = null;
                        }

                        treadmillPartTMP1 = prefabInstance.GetComponentInChildren<TreadmillPart>(true);
                    }


                    // A prefab without a TreadmillPart gets one added at runtime.
                    if (treadmillPartTMP1 == null)
                        treadmillPartTMP1 = prefabInstance.AddComponent<TreadmillPart>();

                    if (treadmillPartTMP1) {
                        treadmillPartTMP1.Init(this, velocityRatio, velocityDuration, v0, v1, v2, v3, prefabScaleList[prefabIndex[i]], meshPrefab[prefabIndex[i]].transform.localRotation);
                        treadmillPartsList.Add(treadmillPartTMP1);
                    }

                    // At most 252 parts are created. The last one breaks out before its rotation,
                    // wave offset and distance are set.
                    if (i > 250)
                        break;

                    if (doRotate) {
                        if (AnimationSpeed < 0) {
                            // The tangent is taken where the part sits at spawn: segment end (1)
                            // when going backward, segment start (0) when going forward.
                            tangent = treadmillPartsList[i].GetTangent(1).normalized;
                        } else {
                            tangent = treadmillPartsList[i].GetTangent(0).normalized;
                        }

                        prefabInstance.transform.rotation = Quaternion.FromToRotation(transform.up, tangent) * Quaternion.Euler(new Vector3(rotation.x, rotation.y, (rotation.z + 90))) * treadmillPartsList[i].prefabRotation * transform.rotation;

                        #region wave rot
                        if (doWaveAnimation) {
                            perpendicular = new Vector3(tangent.y, -tangent.x, 0);
                            // At spawn the fade is a linear ramp over the same end lengths.
                            if (spawnLength < splineLength * waveSmoothRatio) {
                                waveLengthRatio = spawnLength / waveSmoothLength;
                            } else if (spawnLength > splineLength - waveSmoothLength) {
                                waveLengthRatio = 1 - ((spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength);
                            } else {
                                waveLengthRatio = 1;
                            }
                            // The time term is zero, so the starting offset matches the wave at
                            // time zero.
                            prefabInstance.transform.position += perpendicular * (Mathf.Sin((((wavePos + spawnLength) * waveLength) / transform.lossyScale.x + 0 * waveSpeed) % 360 * Mathf.Deg2Rad) * transform.lossyScale.x * waveAmplitude * waveLengthRatio);
                        }
                        #endregion
                    } else {
                        prefabInstance.transform.rotation = Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z)) * meshPrefab[prefabIndex[i]].transform.localRotation * transform.rotation;

                        #region wave no rot
                        if (doWaveAnimation) {
                            // Without rotation the wave always uses the tangent at the segment
                            // end.
                            tangent = treadmillPartsList[i].GetTangent(1).normalized;
                            perpendicular = new Vector3(tangent.y, -tangent.x, 0);
                            if (spawnLength < splineLength * waveSmoothRatio) {
                                waveLengthRatio = spawnLength / waveSmoothLength;
                            } else if (spawnLength > splineLength - waveSmoothLength) {
                                waveLengthRatio = 1 - ((spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength);
                            } else {
                                waveLengthRatio = 1;
                            }
                            prefabInstance.transform.position += perpendicular * (Mathf.Sin((((wavePos + spawnLength) * waveLength) / transform.lossyScale.x + 0 * waveSpeed) % 360 * Mathf.Deg2Rad) * transform.lossyScale.x * waveAmplitude * waveLengthRatio);
                        }
                        #endregion
                    }

                    // Running distance along the curve, used for the wave at the next part.
                    spawnLength += spawnLengths[i];
                }


                // The part with the zero-length segment leaves the list and stays as
                // treadmillPartTMP1. It is shown at the entry end (showUnusedPartAtStart) or the
                // exit end (showUnusedPartAtEnd), and is hidden otherwise. DoUpdate then uses it
                // as its snapshot buffer.
                if (doAnimation && treadmillPartsList.Count > 0) {
                    if (AnimationSpeed < 0) {
                        prefabInstance = treadmillPartsList[0].gameObject;
                        treadmillPartTMP1 = treadmillPartsList[0];

                        treadmillPartsList.RemoveAt(0);

                        prefabInstance.SetActive(true);

                        if (showUnusedPartAtStart) {
                            prefabInstance.transform.position = points[points.Count - 1];
                        } else if (showUnusedPartAtEnd) {
                            prefabInstance.transform.position = points[0];
                        } else {
                            prefabInstance.SetActive(false);
                        }

                        // Going backward, parts enter at the last entry, so the pattern runs from
                        // entry 0 upward in entry order, and DoUpdate continues it for each new
                        // arrival.
                        for (int i = 0; i < treadmillPartsList.Count; i++) {
                            if (!hideObjectArray[hideObjectIndex]) {
                                treadmillPartsList[i].gameObject.SetActive(false);
                            } else {
                                treadmillPartsList[i].gameObject.SetActive(true);
                            }

                            hideObjectIndex++;
                            if (hideObjectIndex > hideObjectArray.Length - 1) {
                                hideObjectIndex = 0;
                            }
                        }
                    } else {
                        prefabInstance = treadmillPartsList[treadmillPartsList.Count - 1].gameObject;
                        treadmillPartTMP1 = treadmillPartsList[treadmillPartsList.Count - 1];

                        treadmillPartsList.RemoveAt(treadmillPartsList.Count - 1);

                        prefabInstance.SetActive(true);
                        if (showUnusedPartAtStart) {
                            prefabInstance.transform.position = points[0];
                        } else if (showUnusedPartAtEnd) {
                            prefabInstance.transform.position = points[points.Count - 1];
                        } else {
                            prefabInstance.SetActive(false);
                        }

                        // Going forward, parts enter at entry 0, so the pattern runs from the last
                        // entry downward.
                        for (int i = treadmillPartsList.Count - 1; i > -1; i--) {
                            if (!hideObjectArray[hideObjectIndex]) {
                                treadmillPartsList[i].gameObject.SetActive(false);
                            } else {
                                treadmillPartsList[i].gameObject.SetActive(true);
                            }

                            hideObjectIndex++;
                            if (hideObjectIndex > hideObjectArray.Length - 1) {
                                hideObjectIndex = 0;
                            }
                        }
                    }
                } else if (!doAnimation && treadmillPartsList.Count > 0) {
                    for (int i = 0; i < treadmillPartsList.Count; i++) {
                        if (!hideObjectArray[hideObjectIndex]) {
                            treadmillPartsList[i].gameObject.SetActive(false);
                        } else {
                            treadmillPartsList[i].gameObject.SetActive(true);
                        }

                        hideObjectIndex++;
                        if (hideObjectIndex > hideObjectArray.Length - 1) {
                            hideObjectIndex = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the objects of every listed part and of the spare. Unity defers the destruction
        /// to the end of the frame. The list itself is not emptied; Build replaces it.
        /// </summary>
        public void Clear() {
            built = false;

            if (treadmillPartsList != null && treadmillPartsList.Count > 0) {
                for (int i = 0; i < treadmillPartsList.Count; i++) {
                    if (treadmillPartsList[i] != null) {
                        Destroy(treadmillPartsList[i].gameObject);
                    }
                }
            }

            if (treadmillPartTMP1 != null)
                Destroy(treadmillPartTMP1.gameObject);
        }

        /// <summary>
        /// Recomputes the curve length, per-prefab lengths and scales, the prefab for each slot and
        /// the gaps between slots. Build reads all of these. With no curve it returns after
        /// emptying the lists.
        /// </summary>
        public void UpdateMeshPrefab() {
                    
            prefabIndex = new List<int>();
            lengths = new List<float>();
            spawnLengths = new List<float>();
            splineLength = 0;
            spawnLengths.Add(0);

            if (meshPrefab == null) {
                meshPrefab = new List<GameObject>();
            }

            prefabScaleList = new List<Vector3>();
            rotationList = new List<Vector3>();
            rendererBoundList = new List<Vector3>();


            if (bezierCurve != null) {
                splineLength = bezierCurve.GetCurveLength();
                waveSmoothLength = splineLength * waveSmoothRatio;
                waveTimer = -1f;
            } else {
                return;
            }

            if (meshPrefab.Count > 0) {
                int index = 0;
                // The index advances only when an entry is kept, so consecutive null entries are
                // all removed.
                while (index < meshPrefab.Count) {
                    if (meshPrefab[index] == null) {
                        meshPrefab.RemoveAt(index);
                    } else {
                        index++;
                    }
                }

                if (meshPrefab.Count > 0) {
                    index = 0;

                    for (; index < meshPrefab.Count; index++) {
                        renderer = meshPrefab[index].GetComponentInChildren<Renderer>(true);

                        // Slot length in world units. Bounds width 2, scale.x 1.5, spawnDist 0.5
                        // and lossyScale.x 2 give (3 + 0.5) · 2 = 7.
                        lengths.Add((renderer.bounds.size.x * scale.x + spawnDist) * transform.lossyScale.x);

                        rendererBoundList.Add(renderer.bounds.size);

                        prefabScaleList.Add(new Vector3(scale.x * meshPrefab[index].transform.localScale.x, scale.y * meshPrefab[index].transform.localScale.y, scale.z * meshPrefab[index].transform.localScale.z));
                    }
                }

            }

            if (meshPrefab.Count > 0) {
                if (bezierCurve.bezierNodes.Length > 0) {
                    // The seed comes from the squared distance between the first and last nodes,
                    // so random prefab choices repeat for the same curve endpoints.
                    Random.seed = (int)Mathf.Abs(Mathf.Round((bezierCurve.bezierNodes[0].transform.position - bezierCurve.bezierNodes[bezierCurve.bezierNodes.Length - 1].transform.position).sqrMagnitude));
                }

                yoyoDirect = true;

                int startPrefabIndex = -1;
                // Passing -1 makes ORDER, YOYO and STARTEND start at prefab 0.
                startPrefabIndex = GetPrefabIndex(startPrefabIndex);

                if (prefabMode == PREFAB_MODE.RANDOM)
                    startPrefabIndex = Random.Range(0, meshPrefab.Count);

                prefabIndex.Add(startPrefabIndex);



                currentLength = 0;

                // The first part's centre sits half a slot in from the curve start.
                currentLength += lengths[startPrefabIndex] * 0.5f;

                int oldPrefabIndex = startPrefabIndex;

                if (spawnDist < 0) {
                    currentLength = Mathf.Abs(spawnDist);
                }

                float finalLength = splineLength;

                bool doLoop = true;
                int counter = 500;

                // Adds slots until the next one would pass the curve end, with at most 500 tries.
                // For a spline of 10 with every slot 2 long, the running length goes 1, 3, 5, 7, 9
                // and then 11, which stops; this gives five slots and gaps [0, 2, 2, 2, 2].
                while (doLoop && counter > 0) {
                    counter--;
                    startPrefabIndex = GetPrefabIndex(startPrefabIndex);

                    currentLength += lengths[startPrefabIndex];

                    if (currentLength < finalLength) {
                        // Centre-to-centre gap: half of the new prefab plus half of the previous
                        // one.
                        spawnLengths.Add(lengths[startPrefabIndex] * 0.5f + lengths[oldPrefabIndex] * 0.5f);
                        prefabIndex.Add(startPrefabIndex);
                    } else {
                        doLoop = false;

                        if (prefabMode == PREFAB_MODE.STARTEND && prefabIndex.Count > 0) {
                            // In STARTEND the final slot always uses the last prefab.
                            prefabIndex[prefabIndex.Count - 1] = meshPrefab.Count - 1;
                        }
                        break;
                    }

                    oldPrefabIndex = startPrefabIndex;
                }

                // Spreads the unused length evenly over the gaps. In the example above, overLength
                // = 10 - (11 - 2) = 1, and each of the four gaps grows by 0.25.
                if (doStretch && spawnLengths.Count > 1) {
                    float overLength = finalLength - (currentLength - lengths[startPrefabIndex]);

                    int indexMax = Mathf.Max(1, spawnLengths.Count - 1);
                    float tmpOffset = overLength / (float)indexMax;

                    for (int i = 0; i < indexMax; i++) {
                        if (i + 1 < spawnLengths.Count)
                            spawnLengths[i + 1] += tmpOffset;
                    }
                }


            }
        }

        Vector3 GetPrefabRotation(Vector3 start, Vector3 end) {
            Vector3 result = Vector3.zero;

            return result;
        }

        /// <summary>
        /// Returns the prefab index after the given one. With three prefabs, YOYO gives 0, 1, 2, 1,
        /// 0, 1, 2, and with a single prefab it stays at 0. STARTEND gives 0 for the first slot and
        /// then 1, or 0 when there is only one prefab.
        /// </summary>
        int GetPrefabIndex(int index) {
            switch (prefabMode) {
                case PREFAB_MODE.ORDER:
                    index++;

                    if (index >= meshPrefab.Count) {
                        index = 0;
                    }
                    break;
                case PREFAB_MODE.YOYO:
                    if (yoyoDirect) {
                        index++;

                        if (index > meshPrefab.Count - 1) {
                            index = Mathf.Clamp(meshPrefab.Count - 2, 0, (meshPrefab.Count - 1));
                            yoyoDirect = false;
                        }
                    } else {
                        index--;

                        if (index < 0) {
                            index = Mathf.Clamp(1, 0, (meshPrefab.Count - 1));
                            yoyoDirect = true;
                        }
                    }
                    break;
                case PREFAB_MODE.RANDOM:
                    index = Random.Range(0, meshPrefab.Count);
                    break;
                case PREFAB_MODE.STARTEND:
                    if (prefabIndex.Count > 0) {
                        index = Mathf.Clamp(1, 0, (meshPrefab.Count - 1));
                    } else {
                        index = 0;
                    }

                    break;
            }


            return index;
        }

        /// <summary>
        /// Index of the highest set bit: 8 (binary 1000) gives 3, and binary 1010 also gives 3.
        /// Zero gives 0, and a negative value gives 31.
        /// </summary>
        public int ToLayer(int bitmask) {
            int result = bitmask > -1 ? 0 : 31;

            while (bitmask > 1) {
                bitmask = bitmask >> 1;
                result++;
            }
            return result;
        }

        /// <summary>
        /// Direction flag for YOYO. UpdateMeshPrefab resets it to true and GetPrefabIndex flips it.
        /// </summary>
        bool yoyoDirect;

        bool built = false;
        #region DOWARP
        GameObject prefabInstance;

        /// <summary>
        /// Besides being scratch, treadmillPartTMP1 holds the spare part after Build when
        /// animating.
        /// </summary>
        TreadmillPart treadmillPartTMP1, treadmillPartTMP2;

        /// <summary>
        /// The outer control points are nullable so they can be left out at the curve ends.
        /// </summary>
        Vector3? v0;
        Vector3? v3;
        Vector3 v1;
        Vector3 v2;
        #endregion

        /// <summary>
        /// Progress within a segment, shared by every part. Wrapping it shifts the parts.
        /// </summary>
        float catmullPos;

        bool isStarted = false;

        Vector3 tangent;
        Vector3[] tangents;
        Vector3 perpendicular;

        int partID;

        List<Vector3> rotationList;

        Collider[] tmpColliders;
        Renderer[] tmpRenderers;

        TreadmillTrigger treadmillTrigger;

        /// <summary>
        /// Running distance along the curve, reused by Build and DoUpdate.
        /// </summary>
        float spawnLength = 0;

        #region rotation
        Vector3 prefabRot;
        #endregion
    }
}
