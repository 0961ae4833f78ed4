/*
 * Lays a series of prefab meshes end to end along the Spline on the same object, bending each copy
 * to follow the curve and giving each one a collider. UpdateMeshPrefab reads every prefab's mesh,
 * material and physic material, measures its length along the spline and fills prefabIndex with
 * one prefab index per segment. CheckSplineLengthChange then derives stretchRatio from that
 * sequence. DestroyObjects(0) clears earlier output, and UpdateMeshes creates or reuses one
 * MeshBender, one collider container and an optional extra prefab per segment. The parallel lists
 * meshBender, meshCollider, sharedMeshes and prefabsOverMesh share the segment index, so these
 * calls must run in this order, as Init, InitCoroutine and FastInit do; colliders get their meshes
 * one frame later through UpdateCollidersCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.DrawClimber;
using TMPro;

namespace TalroDor.Internal.Spline {
    /// <summary>
    /// ExecuteInEditMode makes the lifecycle methods run in the editor as well, so most of them
    /// branch on Application.isPlaying; RequireComponent guarantees that the
    /// GetComponent&lt;Spline&gt; fallback finds a Spline.
    /// </summary>
    [ExecuteInEditMode, RequireComponent(typeof(Spline))]
    public class MeshAlongSplineV2 : MonoBehaviour {
        #region Variables
        #region InspectorVariables
        /// <summary>
        /// If null, this is filled from the same GameObject in Awake and FastInit.
        /// </summary>
        public Spline spline;
        /// <summary>
        /// Each entry needs a MeshFilter and a Renderer on itself or a child. Null entries are
        /// removed in UpdateMeshPrefab, and the order of the list drives the ORDER, YOYO and
        /// STARTEND sequences.
        /// </summary>
        [SerializeField] public List<GameObject> meshPrefab;
        public PREFAB_MODE prefabMode;
        /// <summary>
        /// When set, this replaces every prefab's own material.
        /// </summary>
        public Material material;
        public string objectNamePrefix = "mesh_";
        /// <summary>
        /// ToLayer turns this mask into a single layer, and only the highest set bit counts.
        /// </summary>
        public LayerMask layerForColliders;
        public string tagForCollider = "Untagged";
        /// <summary>
        /// Used instead of tagForCollider whenever meshShift is greater than zero.
        /// </summary>
        public string tagIfMeshShiftPositive = "Untagged";

        /// <summary>
        /// When set, one instance is placed at each segment's centre sample, and that segment's
        /// bender and collider are moved under it.
        /// </summary>
        public GameObject prefabToAddOverMesh;
        public Vector3 movePrefabFromCenter;
        /// <summary>
        /// Used when a prefab has no collider, or when its collider's material is null.
        /// </summary>
        public PhysicMaterial physicMaterial;
        /// <summary>
        /// When true, CheckSplineLengthChange scales the segments so that together they span the
        /// whole spline.
        /// </summary>
        public bool stretchMeshes = false;
        public bool convexColliders;
        public bool isTrigger;
        public bool receiveShadows = true;
        public bool castShadows;

        public bool copyLayerFromPrefab;

        /// <summary>
        /// Awake only calls Init when this is true; FastInit always sets it.
        /// </summary>
        public bool updateSpline;
        /// <summary>
        /// ApplyGrid divides by these grid steps.
        /// </summary>
        public float posPrecision = 0.5f;
        public float dirPrecision = 0.05f;
        #endregion

        #region HideVariables
        /// <summary>
        /// Set by Init so that repeat calls do nothing; OnDisable clears it in play mode so the
        /// next Init rebuilds.
        /// </summary>
        [HideInInspector] public bool isInit;
        /// <summary>
        /// Indexed by segment, in parallel with meshBender.
        /// </summary>
        [HideInInspector] public List<GameObject> prefabsOverMesh;

        [HideInInspector] public Mesh mesh;

        [HideInInspector, SerializeField] private bool createObjectsInParent;
        [HideInInspector, SerializeField] private GameObject parentSpline;
        #endregion

        #region PrivateVariables
        #region PublicVariables
        /// <summary>
        /// Distance along the spline at which the current segment starts.
        /// </summary>
        private float rate = 0f;

        /// <summary>
        /// These three lists are indexed by segment. sharedMeshes[i] holds the result mesh of
        /// meshBender[i], which UpdateColliders hands to meshCollider[i].
        /// </summary>
        private List<MeshBender> meshBender;
        private List<SplineMeshColliderContainer> meshCollider;
        private List<Mesh> sharedMeshes;
        private Material prefabMaterial;
        /// <summary>
        /// The material of each prefab's own collider, or null when it has none; PhysicMaterials
        /// holds the value actually applied.
        /// </summary>
        private List<PhysicMaterial> prefabPhysicMaterial;
        private float meshLength;
        /// <summary>
        /// Added to every prefab length. A negative value also leaves a gap of its size before the
        /// first segment.
        /// </summary>
        public float meshShift = 0f;
        int currentMeshIndex = 0;

        public Vector3 scale = Vector3.one;
        public Vector3 rotation;

        /// <summary>
        /// Sequence of prefab indices, one per segment, built by UpdateMeshPrefab.
        /// </summary>
        List<int> prefabIndex;
        List<Mesh> meshes;
        /// <summary>
        /// Length of each prefab along the spline, never less than 0.05.
        /// </summary>
        List<float> lengths;
        List<Material> materials;
        List<PhysicMaterial> PhysicMaterials;
        float splineLength;
        float currentLength;

        GameObject meshContainer;
        Collider collider;
        Vector3 orientation;
        /// <summary>
        /// Current direction of travel in YOYO mode.
        /// </summary>
        bool yoyoDirect = true;
        float totalLength;
        /// <summary>
        /// Factor by which each segment's length and x scale are multiplied; it stays 1 unless
        /// stretchMeshes is set.
        /// </summary>
        float stretchRatio = 1f;

        GameObject go;
        MeshFilter mf;
        MeshBender mb;
        Coroutine routine;
        Coroutine collidersCoroutine;
        Transform transformParent;
        bool splineReady;
        Mesh objectMesh;

        [SerializeField] public MeshBender meshBenderPrefab;

        [SerializeField] public SplineMeshColliderContainer meshColliderPrefab;

        #endregion
        #region DebugVariables
        #endregion
        #endregion
        #endregion
        #region CoreFunctions
        /// <summary>
        /// Runs only in the editor and only before isInit is set. It measures the prefabs even when
        /// updateSpline is false, so lengths and prefabIndex exist for later calls.
        /// </summary>
        void Awake() {
            if (Application.isPlaying) return;
            if (isInit) {
                return;
            }
            transformParent = transform;
            if (spline == null) {
                spline = GetComponent<Spline>();
            }
            if (meshPrefab != null) {
                UpdateMeshPrefab();
                CheckSplineLengthChange();
                if (updateSpline) Init();
            }
        }
        void Start() {
            if (Application.isPlaying) return;
            if (!updateSpline) return;
            if (Application.isPlaying) {
                if (collidersCoroutine != null) {
                    StopCoroutine(collidersCoroutine);
                }
                collidersCoroutine = StartCoroutine(UpdateCollidersCoroutine());
            }
        }
        /// <summary>
        /// Waits one frame before assigning collider meshes.
        /// </summary>
        IEnumerator UpdateCollidersCoroutine() {
            yield return null;
            UpdateColliders();
        }
        /// <summary>
        /// Hands each segment's bent mesh to its collider, and skips all of them when the bender
        /// and collider counts differ. Any slot without a shared mesh is left untouched.
        /// </summary>
        public void UpdateColliders() {
            if (meshCollider == null) return;
            if (meshBender.Count != meshCollider.Count) return;
            for (int i = 0; i < meshCollider.Count; i++) {
                objectMesh = null;
                if (i < sharedMeshes.Count) {
                    objectMesh = sharedMeshes[i];
                }
                if (objectMesh) {
                    // Refreshes the bounds from the current vertices before the collider takes the
                    // mesh.
                    objectMesh.RecalculateBounds();
                    // In play mode, a different mesh that the collider held before is destroyed so
                    // that it is not left behind.
                    if (meshCollider[i].sharedMesh != null && meshCollider[i].sharedMesh != objectMesh && Application.isPlaying) {
                        Destroy(meshCollider[i].sharedMesh);
                    }
                    // Clearing the mesh first makes the next line a real change even when the same
                    // mesh is assigned again.
                    meshCollider[i].sharedMesh = null;
                    meshCollider[i].sharedMesh = objectMesh;
                    meshCollider[i].convex = convexColliders;
                    meshCollider[i].isTrigger = isTrigger;
                }
            }
        }

        /// <summary>
        /// Rebuilds the measurement lists and the segment sequence from scratch on every call.
        /// </summary>
        public void UpdateMeshPrefab() {
            prefabIndex = new List<int>();
            meshes = new List<Mesh>();
            lengths = new List<float>();
            materials = new List<Material>();
            PhysicMaterials = new List<PhysicMaterial>();
            prefabPhysicMaterial = new List<PhysicMaterial>();
            splineLength = 0f;
            if (meshPrefab == null) {
                meshPrefab = new List<GameObject>();
            }

            // Without a spline of positive length the lists stay empty, so UpdateMeshes builds
            // nothing.
            if (spline != null) {
                if (spline.Length > 0f) {
                    splineLength = spline.Length;
                }
                else {
                    return;
                }
            }
            else {
                return;
            }
            if (meshPrefab.Count > 0) {
                int m = 0;
                // Removes null prefabs in place; m only advances past entries that are kept.
                while (m < meshPrefab.Count) {
                    if (meshPrefab[m] == null) {
                        meshPrefab.RemoveAt(m);
                    }
                    else {
                        m++;
                    }
                }

                if (meshPrefab.Count > 0) {
                    m = 0;

                    for (; m < meshPrefab.Count; m++) {
                        meshes.Add(meshPrefab[m].GetComponentInChildren<MeshFilter>().sharedMesh);
                        // The prefab's x axis, after its own rotation and the extra rotation,
                        // gives the direction along which the mesh runs.
                        orientation = meshPrefab[m].transform.localRotation * Quaternion.Euler(rotation) * Vector3.right;//prefab orientation
                        // Projects the bounds onto that axis. For bounds of 2×1×1 with no
                        // rotation, scale.x 1, localScale.x 1 and meshShift 0.1, the length is
                        // 2·1+0.1 = 2.1; turned 90° about Y, the z size would be used instead.
                        lengths.Add((meshes[m].bounds.size.x * Mathf.Abs(orientation.x) +
                            meshes[m].bounds.size.y * Mathf.Abs(orientation.y) +
                            meshes[m].bounds.size.z * Mathf.Abs(orientation.z)) * (scale.x * meshPrefab[m].transform.localScale.x) + meshShift);

                        // The fill loop below advances by these lengths, so a floor of 0.05 keeps
                        // it moving even when a large negative meshShift would make a length zero
                        // or negative.
                        if (lengths[m] < 0.05f) {
                            lengths[m] = 0.05f;
                        }
                        materials.Add(meshPrefab[m].GetComponentInChildren<Renderer>().sharedMaterial);
                        collider = meshPrefab[m].GetComponentInChildren<Collider>();
                        if (collider) {
                            prefabPhysicMaterial.Add(collider.sharedMaterial);
                            PhysicMaterials.Add(prefabPhysicMaterial[m]);
                        }
                        else {
                            prefabPhysicMaterial.Add(null);
                            PhysicMaterials.Add(physicMaterial);
                        }

                    }
                }
            }
            // Fills prefabIndex until the next segment would reach the spline's end. With a spline
            // of 10, every length 3 and shift 0, the running totals 3, 6 and 9 are added and 12
            // stops the loop, giving 3 segments. With shift -1, the totals start at 1 and run 4,
            // 7, 10, so only 2 segments are added.
            if (meshPrefab.Count > 0) {
                int r = 0;
                if (prefabMode == PREFAB_MODE.RANDOM) {
                    // In RANDOM mode the first segment is random too; the other modes start at
                    // prefab 0.
                    r = Random.Range(0, meshPrefab.Count);
                }
                yoyoDirect = true;
                currentLength = 0f;

                if (meshShift < 0f) {
                    currentLength = Mathf.Abs(meshShift);
                }
                while (currentLength < splineLength) {
                    currentLength += lengths[r];
                    if (currentLength < splineLength) {
                        prefabIndex.Add(r);
                    }
                    else {
                        // STARTEND swaps the last placed segment for the last prefab, which gives
                        // first, middle… middle, last; a single segment becomes the last prefab.
                        if (prefabMode == PREFAB_MODE.STARTEND) {

                            if (prefabIndex.Count > 0) {
                                prefabIndex[prefabIndex.Count - 1] = meshPrefab.Count - 1;
                            }

                        }
                        return;
                    }
                    switch (prefabMode) {
                            // Cycles through the prefabs: 0,1,2,0,1,2…
                            case PREFAB_MODE.ORDER:
                            r += 1;
                            if (r >= meshPrefab.Count) {
                                r = 0;
                            }
                            break;

                            // Bounces without repeating the ends. With 3 prefabs the sequence is
                            // 0,1,2,1,0,1,2…, and with 1 prefab both clamps give 0.
                            case PREFAB_MODE.YOYO:
                            if (yoyoDirect) {
                                r += 1;
                                if (r == meshPrefab.Count) {
                                    r = Mathf.Clamp(meshPrefab.Count - 2, 0, meshPrefab.Count - 1);
                                    yoyoDirect = false;
                                }
                            }
                            else {
                                r -= 1;
                                if (r == -1) {
                                    r = Mathf.Clamp(1, 0, meshPrefab.Count - 1);
                                    yoyoDirect = true;
                                }
                            }
                            break;

                            case PREFAB_MODE.RANDOM:
                            r = Random.Range(0, meshPrefab.Count);
                            break;

                            // After the first segment, every later one uses prefab 1, or prefab 0
                            // when only one exists.
                            case PREFAB_MODE.STARTEND:
                            if (prefabIndex.Count > 0) {
                                r = Mathf.Clamp(1, 0, meshPrefab.Count - 1);
                            }
                            break;
                    }
                }
            }

        }
        #endregion

        #region CoreDestroy
        /// <summary>
        /// In play mode, an initialised component schedules a collider refresh when it is enabled
        /// again.
        /// </summary>
        private void OnEnable() {
            if (Application.isPlaying) {
                Awake();
                if (isInit) {
                    StartCoroutine(UpdateCollidersCoroutine());
                }
            }
        }
        /// <summary>
        /// In play mode all generated objects are destroyed and isInit is cleared, so the next Init
        /// rebuilds; coroutines stop in both modes.
        /// </summary>
        private void OnDisable() {
            if (Application.isPlaying) {
                isInit = false;
                DestroyObjects(0);
            }
            StopAllCoroutines();
        }


        /// <summary>
        /// Must run after UpdateMeshPrefab, because it sums lengths over prefabIndex. With a spline
        /// of 10 and three segments of 3, the ratio is 10/9 ≈ 1.11, so each segment spans about
        /// 3.33.
        /// </summary>
        public void CheckSplineLengthChange() {
            if (stretchMeshes) {
                totalLength = 0f;
                for (int i = 0; i < prefabIndex.Count; i++) {
                    totalLength += lengths[prefabIndex[i]];
                }
                if (meshShift < 0f) {
                    totalLength += Mathf.Abs(meshShift);
                }
                stretchRatio = spline.Length / totalLength;
            }
            else {
                stretchRatio = 1f;
            }
        }
        private void OnDestroy() {
            DestroyObjects(0);
            DestroyParentSpline();
            StopAllCoroutines();
        }
        /// <summary>
        /// Deferred Destroy is used in play mode and DestroyImmediate in the editor, where deferred
        /// destruction is not available.
        /// </summary>
        public void DestroyParentSpline() {
            if (parentSpline != null) {
                if (Application.isPlaying) {
                    Destroy(parentSpline);
                }
                else {
                    DestroyImmediate(parentSpline);
                }
                parentSpline = null;
            }
        }
        /// <summary>
        /// An index of 0 clears everything and replaces the lists; any other index trims all four
        /// lists down to their first index entries.
        /// </summary>
        public void DestroyObjects(int index) {
            if(sharedMeshes == null) sharedMeshes = new List<Mesh>();
            if(meshCollider == null) meshCollider = new List<SplineMeshColliderContainer>();
            if(meshBender == null) meshBender = new List<MeshBender>();
            if(prefabsOverMesh == null) prefabsOverMesh = new List<GameObject>();
            if (index == 0) {
                // Meshes are destroyed only in play mode; in the editor only the references are
                // dropped.
                while (sharedMeshes.Count > 0) {
                    if (sharedMeshes[0]) {

                        if (Application.isPlaying) {
                            Destroy(sharedMeshes[0]);
                        }
                        sharedMeshes[0] = null;

                    }
                    sharedMeshes.RemoveAt(0);
                }

                while (meshBender.Count > 0) {
                    if (meshBender[0]) {
                        if (Application.isPlaying) {
                            Destroy(meshBender[0].gameObject);
                        }
                        else {
                            DestroyImmediate(meshBender[0].gameObject);
                        }
                        meshBender[0] = null;
                    }

                    meshBender.RemoveAt(0);
                }

                while (meshCollider.Count > 0) {
                    if (meshCollider[0]) {
                        // The collider's own mesh can differ from the sharedMeshes entry, so it is
                        // destroyed separately.
                        if (meshCollider[0].sharedMesh != null && Application.isPlaying) {
                            Destroy(meshCollider[0].sharedMesh);
                        }
                        if (Application.isPlaying) {
                            Destroy(meshCollider[0].gameObject);
                        }
                        else {
                            DestroyImmediate(meshCollider[0].gameObject);
                        }
                        meshCollider[0] = null;
                    }
                    meshCollider.RemoveAt(0);
                }

                while (prefabsOverMesh.Count > 0) {
                    if (prefabsOverMesh[0]) {
                        if (Application.isPlaying) {
                            Destroy(prefabsOverMesh[0].gameObject);
                        }
                        else {
                            DestroyImmediate(prefabsOverMesh[0].gameObject);
                        }
                        prefabsOverMesh[0] = null;
                    }
                    prefabsOverMesh.RemoveAt(0);
                }
                sharedMeshes = new List<Mesh>();
                meshCollider = new List<SplineMeshColliderContainer>();
                meshBender = new List<MeshBender>();
                prefabsOverMesh = new List<GameObject>();
            }
            else {
                
                // DestroyObject removes entries from the end, so the first index segments are
                // kept.
                DestroyObject(sharedMeshes, index);
                DestroyObject(prefabsOverMesh, index);
                DestroyObject(meshCollider, index);
                DestroyObject(meshBender, index);
            }
        }
        /// <summary>
        /// Finds the slot through the container's id, which UpdateMeshes sets to the segment index.
        /// It leaves nulls in place so the list lengths stay the same and UpdateMeshes recreates
        /// that slot; in the editor only the references are cleared.
        /// </summary>
        public void DestroySharedMeshAndCollider(GameObject colliderGameObject) {
            int index = colliderGameObject.GetComponent<SplineMeshColliderContainer>().id;
            if (index < sharedMeshes.Count) {
                if (sharedMeshes[index]) {

                    if (Application.isPlaying) {
                        Destroy(sharedMeshes[index]);
                    }
                    sharedMeshes[index] = null;

                }
            }

            if (index < meshCollider.Count) {
                if (meshCollider[index]) {
                    if (meshCollider[index].sharedMesh != null && Application.isPlaying) {
                        Destroy(meshCollider[index].sharedMesh);
                    }
                    if (Application.isPlaying) {
                        Destroy(meshCollider[index].gameObject);
                    }
                    meshCollider[index] = null;
                }
            }
        }

        
        /// <summary>
        /// Removes entries from the end until Count equals id, and does nothing if id is already at
        /// or above Count. In play mode a component's whole GameObject is destroyed, and any other
        /// object is destroyed itself.
        /// </summary>
        public void DestroyObject<inputType>(List<inputType> iList, int id) {
            while (iList.Count > id) {
                if (iList[iList.Count - 1] != null) {
                    if (Application.isPlaying) {
                        UnityEngine.Object target = iList[iList.Count - 1] as UnityEngine.Object;
                        Destroy(target is Component ? ((Component)target).gameObject : target);
                    }

                }
                iList.RemoveAt(iList.Count - 1);
            }
        }
        #endregion
        #region SplineMeshProcedure
        /// <summary>
        /// Builds only once per isInit cycle: at once in play mode, or in the editor through a
        /// coroutine that waits for the spline.
        /// </summary>
        public void Init() {
            if (isInit) return;
            isInit = true;
            if (routine != null) {
                StopCoroutine(routine);
            }
            if (Application.isPlaying) {
                FastInit();
            }
            else {
                routine = StartCoroutine(InitCoroutine());
            }
        }
        /// <summary>
        /// Polls up to about 100 times, waiting until the end of each frame, for a first curve of
        /// positive length. If the spline is ready on the first check, waitMax drops to 99 and the
        /// build runs; if it never becomes ready, the loop ends below zero and nothing is built.
        /// </summary>
        IEnumerator InitCoroutine() {
            splineReady = false;
            int waitMax = 100;
            while (!splineReady && waitMax >= 0) {
                if (spline.curves != null) {
                    if (spline.curves.Count > 0 && spline.curves[0] != null && spline.curves[0].Length > 0) {
                        splineReady = true;
                    }
                }
                if (!splineReady) {
                    yield return new WaitForEndOfFrame();
                }
                waitMax--;
            }
            if (waitMax > 0) {
                UpdateMeshPrefab();
                CheckSplineLengthChange();
                DestroyObjects(0);
                UpdateMeshes();
            }
        }
        /// <summary>
        /// Does nothing on an inactive object. The optional bender and collider prefabs replace the
        /// stored ones before the full rebuild, and collider meshes follow one frame later unless
        /// updateColliders is false.
        /// </summary>
        public void FastInit(bool updateColliders = true, MeshBender mb = null, SplineMeshColliderContainer mc = null) {
            if (!gameObject.activeSelf) return;
            updateSpline = true;
            if (mb != null) meshBenderPrefab = mb;
            if (mc != null) meshColliderPrefab = mc;
            transformParent = transform;
            if (spline == null) {
                spline = GetComponent<Spline>();
            }
            UpdateMeshPrefab();
            CheckSplineLengthChange();
            DestroyObjects(0);
            UpdateMeshes();
            if (collidersCoroutine != null) {
                StopCoroutine(collidersCoroutine);
            }
            if (gameObject.activeSelf && updateColliders) {
                collidersCoroutine = StartCoroutine(UpdateCollidersCoroutine());
            }
        }

        /// <summary>
        /// Returns the sample at the centre of segment index: the stretched lengths of all earlier
        /// segments, plus half of this segment's length without meshShift. With lengths 3 and 3,
        /// ratio 1 and shift 0, segment 1 is sampled at 3+1.5 = 4.5. The result is clamped to the
        /// spline.
        /// </summary>
        private CurveSample GetCurveSample(int index) {
            dist = 0f;
            if (index > 0) {
                for (int i = 0; i < index; i++) {
                    dist += lengths[prefabIndex[i]] * stretchRatio;
                }
                dist += (lengths[prefabIndex[index]] - meshShift) * stretchRatio * 0.5f;
            } else {
                dist += (lengths[prefabIndex[index]] - meshShift) * stretchRatio * 0.5f;
            }
            dist = Mathf.Clamp(dist, 0f, spline.Length);
            return spline.GetSampleAtDistance(dist);
        }

        /// <summary>
        /// Scratch fields reused on every pass of UpdateMeshes.
        /// </summary>
        float dist;
        CurveSample curveSample;
        Quaternion sampleRotation;
        Vector3 samplePos;
        Vector3 prefabRotation;
        Vector3 prefabNewScale;
        Vector3 rot;
        int prefabID;
        Vector3? perpendicular;
        /// <summary>
        /// Fills each slot, reusing live objects and creating missing ones. Slots beyond
        /// prefabIndex.Count are not removed, which is why the build paths call DestroyObjects(0)
        /// first.
        /// </summary>
        public void UpdateMeshes() {
            for (int i = 0; i < prefabIndex.Count; i++) {
                prefabID = prefabIndex[i];
                curveSample = GetCurveSample(i);
                // Stops at the first segment without a sample, so later segments are not built.
                if (curveSample == null) break;
                if (prefabToAddOverMesh != null) {
                    // re init mesh if not existing
                    if (i > prefabsOverMesh.Count - 1) {
                        prefabOverMeshInstance = GameObject.Instantiate(prefabToAddOverMesh, transformParent);
                        prefabsOverMesh.Add(prefabOverMeshInstance);
                    }
                    else {
                        if (prefabsOverMesh[i] == null) {
                            prefabOverMeshInstance = GameObject.Instantiate(prefabToAddOverMesh, transformParent);
                            prefabsOverMesh[i] = prefabOverMeshInstance;
                        }
                    }
                    prefabsOverMesh[i].transform.localPosition = curveSample.location;
                    // The parent is this transform, so an inverse local rotation cancels the
                    // object's world rotation and keeps the extra prefab axis-aligned.
                    prefabRotation = Quaternion.Inverse(transform.rotation).eulerAngles;
                    prefabsOverMesh[i].transform.localRotation = Quaternion.Euler(prefabRotation);
                    // Rotates the scale vector with the object and drops signs. Turned 90° about
                    // Y, (sx·ratio, sy, sz) becomes (sz, sy, -sx·ratio), which gives (sz, sy,
                    // sx·ratio) after Abs.
                    prefabNewScale = (transform.rotation * new Vector3(scale.x * stretchRatio, scale.y, scale.z));
                    prefabsOverMesh[i].transform.localScale = new Vector3(Mathf.Abs(prefabNewScale.x), Mathf.Abs(prefabNewScale.y), Mathf.Abs(prefabNewScale.z));
                }
                if (i > meshBender.Count - 1) {
                    if (!Application.isPlaying) {
                        meshBenderInstance = GameObject.Instantiate(meshBenderPrefab, transform);
                        meshBenderInstance.transform.localPosition = Vector3.zero;
                        meshBenderInstance.transform.localRotation = Quaternion.identity;
                        meshBenderInstance.transform.localScale = Vector3.one;
                    } else {
                        // In play mode, benders come from AAPoolManager.instance instead of being
                        // instantiated from the prefab.
                        meshBenderInstance = AAPoolManager.instance.GetNewMeshBender(transform);
                    }
                    meshBender.Add(meshBenderInstance);
                }
                else {
                    if (meshBender[i] == null) {
                        if (!Application.isPlaying) {
                            meshBenderInstance = GameObject.Instantiate(meshBenderPrefab, transform);
                            meshBenderInstance.transform.localPosition = Vector3.zero;
                            meshBenderInstance.transform.localRotation = Quaternion.identity;
                            meshBenderInstance.transform.localScale = Vector3.one;
                        } else {
                            meshBenderInstance = AAPoolManager.instance.GetNewMeshBender(transform);
                        }
                        meshBender[i] = meshBenderInstance;
                    }
                }
                meshBenderInstance = meshBender[i];
                // The bender sits at the parent's origin; its placement along the curve comes from
                // the interval set below.
                meshBenderInstance.transform.SetParent(transformParent);
                meshBenderInstance.transform.localPosition = Vector3.zero;
                if (copyLayerFromPrefab) {
                    meshBenderInstance.gameObject.layer = meshPrefab[prefabID].gameObject.layer;
                }

                //set renderer default parameter
                tmpRenderer = meshBenderInstance.gameObject.GetComponent<MeshRenderer>();
                if (material != null) {
                    tmpRenderer.sharedMaterial = material;
                }
                else {
                    tmpRenderer.sharedMaterial = materials[prefabID];
                }
                if (castShadows) {
                    tmpRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                } else {
                    tmpRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
                tmpRenderer.receiveShadows = receiveShadows;

                //add rotations and scale of the prefab
                rot = meshPrefab[prefabID].transform.localRotation.eulerAngles;
                // The prefab's own rotation is applied before the component's rotation. The x
                // scale includes stretchRatio, matching the scale.x·localScale.x factor used when
                // lengths were measured.
                meshBenderInstance.Source = SourceMesh.Build(meshes[prefabID]).Rotate(Quaternion.Euler(rot.x, rot.y, rot.z) * Quaternion.Euler(rotation))
                    .Scale(new Vector3(scale.x * stretchRatio * meshPrefab[prefabID].transform.localScale.x,
                                        scale.y * meshPrefab[prefabID].transform.localScale.y,
                                        scale.z * meshPrefab[prefabID].transform.localScale.z));

                meshBenderInstance.Mode = MeshBender.FillingMode.Once;

                rate = 0f;

                for (int j = 0; j < i; j++) {
                    rate += lengths[prefabIndex[j]] * stretchRatio;
                }
                
                // Segments start at the sum of the earlier stretched lengths: with three segments
                // of 3 and a ratio of 10/9, the starts are 0, 3.33 and 6.67.
                meshBenderInstance.SetInterval(spline, rate, 0);

                // An existing non-null entry is kept, so this only fills empty slots.
                if (i > sharedMeshes.Count - 1) {
                    sharedMeshes.Add(meshBenderInstance.result);
                }
                else {
                    if (sharedMeshes[i] == null) {
                        sharedMeshes[i] = meshBenderInstance.result;
                    }
                }

                if (i > meshCollider.Count - 1) {
                    // Colliders are instantiated only in the editor and only when a prefab is set;
                    // in every other case they come from AAPoolManager.instance.
                    if (!Application.isPlaying && meshColliderPrefab != null) {
                        meshColliderInstance = GameObject.Instantiate(meshColliderPrefab, meshBenderInstance.transform.parent);
                    } else {
                        meshColliderInstance = AAPoolManager.instance.GetNewMeshCollider(meshBenderInstance.transform.parent);
                    }

                    meshCollider.Add(meshColliderInstance);
                }
                else {
                    if (meshCollider[i] == null) {
                        if (!Application.isPlaying && meshColliderPrefab != null) {
                            meshColliderInstance = GameObject.Instantiate(meshColliderPrefab, meshBenderInstance.transform.parent);
                        } else {
                            meshColliderInstance = AAPoolManager.instance.GetNewMeshCollider(meshBenderInstance.transform.parent);
                        }
                        meshCollider[i] = meshColliderInstance;
                    }
                }
                meshColliderInstance = meshCollider[i];

                meshColliderInstance.convex = convexColliders;
                meshColliderInstance.isTrigger = isTrigger;
                // Links the container back to its slot for DestroySharedMeshAndCollider.
                meshColliderInstance.id = i;
                if (PhysicMaterials[prefabID] != null) {
                    meshColliderInstance.sharedMaterial = PhysicMaterials[prefabID];
                }
                else {
                    meshColliderInstance.sharedMaterial = physicMaterial;
                }
                // Copies the bender's local pose while both share a parent, then reparents, so the
                // collider keeps the bender's pose under it.
                meshColliderInstance.transform.localPosition = meshBenderInstance.transform.localPosition;
                meshColliderInstance.transform.localRotation = meshBenderInstance.transform.localRotation;
                meshColliderInstance.transform.localScale = meshBenderInstance.transform.localScale;
                meshColliderInstance.transform.SetParent(meshBenderInstance.transform);
                meshColliderInstance.gameObject.layer = ToLayer(layerForColliders.value);
                if (meshShift > 0f) {
                    meshColliderInstance.gameObject.tag = tagIfMeshShiftPositive;
                }
                else {
                    meshColliderInstance.gameObject.tag = tagForCollider;
                }

                // Moves this segment's bender and collider under its extra prefab, which also
                // takes the source prefab's tag.
                if (prefabToAddOverMesh != null) {
                    meshBenderInstance.transform.SetParent(prefabsOverMesh[i].transform);
                    meshColliderInstance.transform.SetParent(prefabsOverMesh[i].transform);
                    prefabsOverMesh[i].tag = meshPrefab[prefabID].tag;
                }
            }
        }
        private MeshBender meshBenderInstance;
        private SplineMeshColliderContainer meshColliderInstance;
        private GameObject prefabOverMeshInstance;
        private MeshRenderer tmpRenderer;
        /// <summary>
        /// Returns the index of the highest set bit: 256 gives 8, and 10 (1010) takes three shifts
        /// to give 3. A zero or negative mask gives 31.
        /// </summary>
        public static int ToLayer(int bitmask) {
            int result = bitmask > 0 ? 0 : 31;
            while (bitmask > 1) {
                bitmask = bitmask >> 1;
                result++;
            }
            return result;
        }

        #endregion
        #region PublicFunction
        /// <summary>
        /// Copies the other spline's shape and settings, then rebuilds through FastInit. The prefab
        /// list is copied into a new list so later edits don't affect both objects; the shadow
        /// flags, grid precisions and collider prefabs keep their own values.
        /// </summary>
        public void CopySplineMesh(MeshAlongSplineV2 splineMesh, bool colliderUpdate) {
            spline.CopySpline(splineMesh.spline);
            meshPrefab = new List<GameObject>(splineMesh.meshPrefab);
            prefabMode = splineMesh.prefabMode;
            material = splineMesh.material;
            meshShift = splineMesh.meshShift;
            rotation = splineMesh.rotation;
            scale = splineMesh.scale;
            objectNamePrefix = splineMesh.objectNamePrefix;
            layerForColliders = splineMesh.layerForColliders;
            tagForCollider = splineMesh.tagForCollider;
            tagIfMeshShiftPositive = splineMesh.tagIfMeshShiftPositive;
            prefabToAddOverMesh = splineMesh.prefabToAddOverMesh;
            movePrefabFromCenter = splineMesh.movePrefabFromCenter;
            physicMaterial = splineMesh.physicMaterial;
            stretchMeshes = splineMesh.stretchMeshes;
            convexColliders = splineMesh.convexColliders;
            isTrigger = splineMesh.isTrigger;
            copyLayerFromPrefab = splineMesh.copyLayerFromPrefab;
            updateSpline = splineMesh.updateSpline;
            FastInit(colliderUpdate);
        }
        /// <summary>
        /// Swaps in the prefabs, mode and scale from a skin without rebuilding; the change shows
        /// after the next UpdateMeshPrefab or FastInit. Materials and colours repeat by index
        /// modulo their count, so 3 prefabs with 2 materials get 0, 1, 0, on the Renderer of each
        /// prefab's root object.
        /// </summary>
        public void UpdateSkin(ElementSkinUpgrade skinUpgrade) {
            meshPrefab = new List<GameObject>(skinUpgrade.armsGameObjects);
            prefabMode = skinUpgrade.prefabOrder;
            if (skinUpgrade.armsMaterials.Count > 0) {
                for (int i = 0; i < meshPrefab.Count; i++) {
                    Material material = skinUpgrade.armsMaterials[i % skinUpgrade.armsMaterials.Count];
                    Renderer renderer = meshPrefab[i].GetComponent<Renderer>();
                    renderer.material = material;
                    if (skinUpgrade.armsColors.Count > 0) {
                        renderer.material.color = skinUpgrade.armsColors[i % skinUpgrade.armsColors.Count];
                    }
                }
            }
            scale = skinUpgrade.armScale;
        }
        /// <summary>
        /// Snaps each node's x and z to the grid by truncating toward zero and sets y to 0. With
        /// posPrecision 0.5, x 1.7 becomes 1.5 and -1.7 becomes -1.5; directions are snapped the
        /// same way with dirPrecision.
        /// </summary>
        [ContextMenu("APPLY GRID")]
        public void ApplyGrid() {
            if (spline == null) return;
            for (int i = 0; i < spline.nodes.Count; i++) {
                SplineNode node = spline.nodes[i];
                node.Position = new Vector3((int)(node.Position.x / posPrecision) * posPrecision, 0, (int)(node.Position.z / posPrecision) * posPrecision);
                node.Direction = new Vector3((int)(node.Direction.x / dirPrecision) * dirPrecision, 0, (int)(node.Direction.z / dirPrecision) * dirPrecision);
            }
        }
        #endregion
    }
}
