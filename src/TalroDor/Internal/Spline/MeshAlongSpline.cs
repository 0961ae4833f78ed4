/*
 * Lays copies of a prefab's mesh end to end along the Spline on the same object, each copy bent by
 * a MeshBender and given its own MeshCollider. Awake measures the spline distance one copy covers
 * (UpdateMeshPrefab) and derives how many copies fit (CheckSplineLengthChange). It then calls
 * Init, whose coroutine waits for the spline to have a first curve of positive length, trims or
 * clears the stored objects, and creates or reuses them in UpdateMeshes. The lists generated,
 * meshBender, colliderContainer, meshCollider and prefabsOverMesh are indexed by segment number
 * and trimmed together by DestroyObjects. In play mode disabling destroys everything and enabling
 * rebuilds it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Awake, OnEnable and the destroy calls also run in the editor, which is why several branches
    /// test Application.isPlaying.
    /// </summary>
    [ExecuteInEditMode()]
    [RequireComponent(typeof(Spline))]
    public class MeshAlongSpline : MonoBehaviour
    {
        public Spline spline;
        /// <summary>
        /// Start distance along the spline of the segment being placed, set in UpdateMeshes as
        /// meshLength times the segment index.
        /// </summary>
        private float rate;
        public Vector3 scale = Vector3.one;
        public string objectNamePrefix = "mesh_";
        private List<MeshBender> meshBender;
        private List<MeshCollider> meshCollider;
        [HideInInspector]
        public List<GameObject> generated;
        [HideInInspector]
        public List<GameObject> colliderContainer;
        [HideInInspector]
        public List<GameObject> prefabsOverMesh;
        public GameObject meshPrefab;
        private GameObject savedMeshPrefab;
        public Material material;
        [HideInInspector]
        public Mesh mesh;
        /// <summary>
        /// Spline distance one copy covers, including meshShift and never below 0.05; in stretch
        /// mode it becomes the spline length divided by the copy count.
        /// </summary>
        private float meshLength;
        /// <summary>
        /// Added to meshLength, so a positive value leaves gaps between copies and a negative one
        /// makes them overlap; a positive value also switches the collider tag.
        /// </summary>
        public float meshShift;
        public Vector3 rotation;

        public LayerMask layerForColliders;

        public GameObject prefabToAddOverMesh;

        GameObject meshContainer;
        public Vector3 movePrefabFromCenter;

        public PhysicMaterial physicMaterial;
        public string tagForCollider = "Untagged";
        public string tagIfMeshShiftPositive = "Untagged";
        public bool stretchMeshes = false;
        /// <summary>
        /// Factor applied to the X scale of each copy so that whole copies fill the spline exactly;
        /// 1 when stretching is off.
        /// </summary>
        float stretchRatio;

        public bool updateSpline = false;
        /// <summary>
        /// Stops Awake from building twice, since OnEnable calls Awake again; OnDisable clears it
        /// so that re-enabling rebuilds.
        /// </summary>
        bool isInit = false;

        [HideInInspector]
        [SerializeField]
        bool createObjectsInParent;
        [HideInInspector]
        [SerializeField]
        GameObject parentSpline;
        /// <summary>
        /// Parent given to each generated mesh and collider container in UpdateMeshes.
        /// </summary>
        Transform transformParent;

        Mesh objectMesh;
        //We will need to know how many meshes to generate
        int nbObjects;
        GameObject go;
        MeshBender mb;
        void Awake()
        {
            if (isInit) { return; }
            // In play mode nothing is built until QuadaNo.isInit is true.
            if (Application.isPlaying && !QuadaNo.isInit) { return; }

            if (spline == null)
            {
                spline = GetComponent<Spline>();
            }

            // Without a prefab nothing is built and isInit stays false, so OnEnable does not start
            // the collider refresh.
            if (meshPrefab != null)
            {
                // UpdateMeshPrefab must run first because CheckSplineLengthChange divides by the
                // meshLength it sets.
                UpdateMeshPrefab();
                CheckSplineLengthChange();

                Init();
                isInit = true;
            }
        }

        private void Start()
        {
            if (Application.isPlaying && !QuadaNo.isInit) { return;}
            if (Application.isPlaying)
            {
                StartCoroutine(UpdateColliders());

            }
        }

        /// <summary>
        /// Waits one frame, then gives each collider the current sharedMesh of the generated object
        /// at the same index, which relies on generated being at least as long as meshCollider.
        /// </summary>
        IEnumerator UpdateColliders()
        {
            yield return null;
            if (meshCollider == null) { yield break; }
            for (int i = 0; i < meshCollider.Count; i++)
            {
                objectMesh = generated[i].GetComponent<MeshFilter>().sharedMesh;
                objectMesh.RecalculateBounds();
                // Assigning null and then the mesh makes the collider rebuild even when the mesh
                // reference is unchanged.
                meshCollider[i].sharedMesh = null;
                meshCollider[i].sharedMesh = objectMesh;
            }
        }

        /// <summary>
        /// Reads the mesh, and the material only if none is set, from the prefab's first MeshFilter
        /// and Renderer in its children, then recomputes meshLength.
        /// </summary>
        public void UpdateMeshPrefab()
        {
            if (meshPrefab != null)
            {
                mesh = meshPrefab.GetComponentInChildren<MeshFilter>().sharedMesh;
                if (material == null)
                {
                    material = meshPrefab.GetComponentInChildren<Renderer>().sharedMaterial;
                }
            }

            if (mesh != null)
            {
                //Calculates the length occupied by the mesh on the spline
                //Takes into account rotation and scale.
                Vector3 rot = (meshPrefab.transform.localRotation * Quaternion.Euler(rotation)) * Vector3.right;
                // Projects the bounds onto the rotated X axis. Example: bounds (2,1,4) with a Y
                // rotation of 90 degrees turn right into (0,0,-1), giving 4; with scale.x 1,
                // prefab scale.x 0.5 and meshShift 0.2 the length is 4*0.5+0.2 = 2.2.
                meshLength = (mesh.bounds.size.x * Mathf.Abs(rot.x) + (mesh.bounds.size.y * Mathf.Abs(rot.y)) + (mesh.bounds.size.z * Mathf.Abs(rot.z)))
                                * (scale.x * (meshPrefab.transform.localScale.x)) + meshShift;
                // The floor also catches lengths that a negative meshShift pushes to zero or
                // below, so the count division stays finite.
                if (meshLength < 0.05f)
                {
                    meshLength = 0.05f;
                }

            }
        }

        private void OnEnable()
        {
            // Re-enabling in play mode runs Awake again; OnDisable has already cleared isInit and
            // the lists.
            if (Application.isPlaying)
            {
                Awake();
                if (isInit)
                {
                    StartCoroutine(UpdateColliders());
                }
            }
        }

        private void OnDisable()
        {
            if (Application.isPlaying)
            {
                isInit = false;
                DestroyObjects(0);

            }
        }

        /// <summary>
        /// Recomputes nbObjects and stretchRatio, and returns true when the new count differs from
        /// the number of generated objects so that a caller can tell a rebuild is needed.
        /// </summary>
        public bool CheckSplineLengthChange()
        {

            if (stretchMeshes)
            {
                // Recomputes the unstretched meshLength, because a previous stretch overwrote it.
                UpdateMeshPrefab();
            }

            //Calculate how many instances we'll need to generate using the total length of the spline and the length of one mesh piece
            if (meshShift < 0)
            {
                // The first copy's length is subtracted and the remainder rounded up. Example:
                // spline 10, meshShift -0.5, meshLength 1.5 gives ceil(8/1.5) = 6; with meshShift
                // 0.2 and meshLength 2.2 the other branch gives ceil(7.8/2.2) = 4.
                nbObjects = Mathf.CeilToInt((spline.Length + meshShift - meshLength) / meshLength);
            }
            else
            {
                nbObjects = Mathf.CeilToInt((spline.Length - meshLength) / meshLength);
            }

            if (nbObjects < 1)
            {
                nbObjects = 1;
            }

            if (stretchMeshes)
            {
                // Clearing this makes InitCoroutine see a changed prefab and destroy every copy,
                // because benders only receive a new scaled source when they are created.
                savedMeshPrefab = null;
                // Example: spline 10 with 4 copies gives 2.5 each, and with an unstretched length
                // of 2.2 the ratio is about 1.136.
                float nbLength = spline.Length / nbObjects;
                stretchRatio = nbLength / meshLength;
                meshLength = nbLength;
            }
            else
            {
                stretchRatio = 1f;
            }

            if (generated != null && nbObjects != generated.Count)
            {
                return true;
            }
            return false;
        }

        void OnDestroy()
        {
            DestroyParentSpline();
        }


        /// <summary>
        /// Destroy is used in play mode and DestroyImmediate in the editor, where deferred Destroy
        /// is not allowed.
        /// </summary>
        public void DestroyParentSpline()
        {
            if (parentSpline != null)
            {
                if (Application.isPlaying)
                {
                    Destroy(parentSpline);
                }
                else
                {
                    DestroyImmediate(parentSpline);
                }
                parentSpline = null;
            }
        }

        //A function to destroy the stored objects
        public void DestroyObjects(int index)
        {
            // Any missing list is created first so that DestroyObject can read its Count.
            if (meshCollider == null)
            {
                meshCollider = new List<MeshCollider>();
            }

            if (meshBender == null)
            {
                meshBender = new List<MeshBender>();
            }

            if (generated == null)
            {
                generated = new List<GameObject>();
            }

            if (colliderContainer == null)
            {
                colliderContainer = new List<GameObject>();
            }

            if (prefabsOverMesh == null)
            {
                prefabsOverMesh = new List<GameObject>();
            }
            // Each list keeps its first index entries and loses the rest; for the component lists
            // only the component is destroyed.
            DestroyObject(prefabsOverMesh, index);
            DestroyObject(colliderContainer, index);
            DestroyObject(meshCollider, index);
            DestroyObject(meshBender, index);
            DestroyObject(generated, index);

            // A full clear also replaces the lists with new empty ones.
            if (index == 0)
            {
                meshCollider = new List<MeshCollider>();
                generated = new List<GameObject>();
                meshBender = new List<MeshBender>();
                colliderContainer = new List<GameObject>();
                prefabsOverMesh = new List<GameObject>();
            }
        }

        //A function used to destroy objects in a list
        public void DestroyObject<inputType>(List<inputType> iList, int id)
        {
            // Removes entries from the end until Count equals id, so an id at or past Count
            // removes nothing.
            while (iList.Count > id)
            {
                if (Application.isPlaying)
                {
                    Destroy(iList[iList.Count - 1] as Object);
                }
                else if (!createObjectsInParent)
                {
                    DestroyImmediate(iList[iList.Count - 1] as Object);
                }
                iList.RemoveAt(iList.Count - 1);
            }
        }

   

        /// <summary>
        /// Handle of the running InitCoroutine, so that a new Init stops the old one before both
        /// build into the same lists.
        /// </summary>
        Coroutine routine;
        public void Init()
        {
            if (routine != null)
            {
                StopCoroutine(routine);
            }
            routine = StartCoroutine(InitCoroutine());
        }

        bool splineReady;
        float dist;
        IEnumerator InitCoroutine()
        {
            splineReady = false;
            // Waits at most about 100 frames for the spline's first curve to have positive length;
            // if that runs out nothing is built.
            int waitMax = 100;
            while (!splineReady && waitMax > 0)
            {
                if (spline.curves != null && spline.curves.Count > 0)
                {
                    if (spline.curves[0] != null && spline.curves[0].Length > 0)
                    {
                        splineReady = true;
                    }
                }

                if (!splineReady)
                {
                    yield return new WaitForEndOfFrame();
                }
                waitMax--;
            }
            if (waitMax <= 0) { yield break; }

            // A new prefab, or a cleared savedMeshPrefab, destroys every copy; otherwise only the
            // copies beyond the new count are removed and the rest are reused.
            if (savedMeshPrefab != meshPrefab)
            {
                savedMeshPrefab = meshPrefab;
                DestroyObjects(0);
            }
            else
            {
                if (nbObjects < generated.Count)
                {
                    DestroyObjects(nbObjects);
                }
            }

            UpdateMeshes();
        }

        CurveSample curveSample;
        Quaternion sampleRotation;
        Vector3 samplePos;
        Vector3 prefabRotation;
        Vector3 prefabNewScale;
        Vector3 rot;
        Collider prefabCollider;
        PhysicMaterial prefabPhysicMaterial;
        //We need to know where a sample can be found on a spline
        private CurveSample GetCurveSample(int index)
        {
            // Middle of the mesh part of segment index, leaving out the shifted gap, clamped to
            // the spline. Example: meshLength 2.2, meshShift 0.2, ratio 1 and index 1 give 2.2 +
            // 2.0*0.5 = 3.2.
            dist = Mathf.Clamp(meshLength * index + (meshLength - meshShift * stretchRatio) * 0.5f, 0, spline.Length);
            return spline.GetSampleAtDistance(dist);
        }

        Vector3? perpendicular;
        void UpdateMeshes()
        {
            //We go through each mesh generated by this script 
            for (int i = 0; i < nbObjects; i++)
            {
                // The sample is used only to place the optional prefab over each mesh.
                curveSample = GetCurveSample(i);
                if (prefabToAddOverMesh != null)
                {
                    // An index past the end appends and a destroyed slot is recreated in place, so
                    // every list stays aligned with the loop index.
                    if (i > prefabsOverMesh.Count - 1)
                    {
                        prefabsOverMesh.Add(Instantiate(prefabToAddOverMesh, this.transform));
                    }
                    else if (prefabsOverMesh[i] == null)
                    {
                        prefabsOverMesh[i] = Instantiate(prefabToAddOverMesh, this.transform);
                    }
                    prefabsOverMesh[i].transform.localPosition = curveSample.location;
                    // Inverting this object's world rotation cancels it, so the child ends up with
                    // no world rotation.
                    prefabRotation = Quaternion.Inverse(this.transform.rotation).eulerAngles;
                    prefabsOverMesh[i].transform.localRotation = Quaternion.Euler(prefabRotation);
                    prefabNewScale = this.transform.rotation * (new Vector3(scale.x * stretchRatio, scale.y, scale.z));
                    // The scale is rotated into world axes, and the absolute values keep rotated
                    // components positive.
                    prefabsOverMesh[i].transform.localScale = new Vector3(Mathf.Abs(prefabNewScale.x), Mathf.Abs(prefabNewScale.y), Mathf.Abs(prefabNewScale.z));
                }

                if (i > generated.Count - 1)
                {
                    string name = objectNamePrefix + i.ToString();
                    // Each new copy is named with the prefix and its index and gets a MeshFilter,
                    // MeshRenderer and MeshBender.
                    generated.Add(UOUtility.Create(name, this.gameObject, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshBender)));
                }
                else if (generated[i] == null)
                {
                    string name = objectNamePrefix + i.ToString();
                    generated[i] = UOUtility.Create(name, this.gameObject, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshBender));
                }
                generated[i].transform.SetParent(transformParent);
                generated[i].transform.localPosition = Vector3.zero;

                if (i > colliderContainer.Count - 1)
                {
                    // Colliders live on separate objects so that their layer and tag can be set
                    // apart from the rendered mesh.
                    colliderContainer.Add(new GameObject("colliderContainer"));
                }
                else if (colliderContainer[i] == null)
                {
                    colliderContainer[i] = new GameObject("colliderContainer");
                }

                if (i > meshCollider.Count - 1)
                {
                    meshCollider.Add(colliderContainer[i].AddComponent<MeshCollider>());
                }
                else if (meshCollider[i] == null)
                {
                    meshCollider[i] = colliderContainer[i].AddComponent<MeshCollider>();
                }
                //set physic material
                prefabPhysicMaterial = null;
                // A physic material on the prefab's own collider takes priority over the
                // physicMaterial field.
                prefabCollider = meshPrefab.GetComponentInChildren<Collider>();
                if (prefabCollider && prefabCollider.sharedMaterial != null)
                {
                    prefabPhysicMaterial = prefabCollider.sharedMaterial;
                    meshCollider[i].sharedMaterial = prefabPhysicMaterial;
                }
                else
                {
                    meshCollider[i].sharedMaterial = physicMaterial;
                }
                generated[i].GetComponent<MeshRenderer>().sharedMaterial = material;

                //here take into account the rotation of the prefab
                rot = meshPrefab.transform.rotation.eulerAngles;
                // The source mesh is set only for new or replaced benders, so reused benders keep
                // their earlier rotation and scale.
                if (i > meshBender.Count - 1)
                {
                    meshBender.Add(generated[i].GetComponent<MeshBender>());
                    meshBender[i].Source = SourceMesh.Build(mesh)
                        .Rotate(Quaternion.Euler(rot.x, rot.y, rot.z) * Quaternion.Euler(rotation))
                        .Scale(new Vector3(scale.x * stretchRatio * meshPrefab.transform.localScale.x,
                                            scale.y * meshPrefab.transform.localScale.y,
                                            scale.z * meshPrefab.transform.localScale.z));
                }
                else if (meshBender[i] == null)
                {
                    meshBender[i] = generated[i].GetComponent<MeshBender>();
                    meshBender[i].Source = SourceMesh.Build(mesh)
                        .Rotate(Quaternion.Euler(rot.x, rot.y, rot.z) * Quaternion.Euler(rotation))
                        .Scale(new Vector3(scale.x * stretchRatio * meshPrefab.transform.localScale.x,
                                            scale.y * meshPrefab.transform.localScale.y,
                                            scale.z * meshPrefab.transform.localScale.z));
                }

                //set collider to child
                colliderContainer[i].transform.SetParent(generated[i].transform.parent);
                // The container copies the mesh object's local transform so that the collider
                // lines up with the rendered mesh before it is moved under transformParent.
                colliderContainer[i].transform.localPosition = generated[i].transform.localPosition;
                colliderContainer[i].transform.localRotation = generated[i].transform.localRotation;
                colliderContainer[i].transform.localScale = generated[i].transform.localScale;

                // The collider shares the generated object's sharedMesh, with the same
                // null-then-assign reset as in UpdateColliders.
                objectMesh = generated[i].GetComponent<MeshFilter>().sharedMesh;
                objectMesh.RecalculateBounds();
                meshCollider[i].sharedMesh = null;
                meshCollider[i].sharedMesh = objectMesh;
                meshCollider[i].gameObject.layer = ToLayer(layerForColliders.value);

                if (meshShift > 0)
                {
                    meshCollider[i].gameObject.tag = tagIfMeshShiftPositive;
                }
                else
                {
                    meshCollider[i].gameObject.tag = tagForCollider;
                }
                colliderContainer[i].transform.SetParent(transformParent);

                //set position
                meshBender[i].Mode = MeshBender.FillingMode.Once;
                // Each bender fills its mesh once, starting at meshLength times i; for example,
                // copy 3 at length 2.5 starts at 7.5.
                rate = meshLength * i;
                meshBender[i].SetInterval(spline, rate, 0f);

                if (prefabToAddOverMesh != null)
                {
                    // When an extra prefab exists, the mesh and its collider are re-parented under
                    // it, replacing the earlier parenting, and it takes the tag of meshPrefab.
                    generated[i].transform.SetParent(prefabsOverMesh[i].transform);
                    colliderContainer[i].transform.SetParent(prefabsOverMesh[i].transform);
                    prefabsOverMesh[i].tag = meshPrefab.tag;
                }
            }

        }

        /// <summary>
        /// Converts a layer mask into a layer index by counting right shifts down to the highest
        /// set bit. Example: 256 shifts 8 times to give layer 8, 1 gives 0, and 0 or a negative
        /// mask gives 31.
        /// </summary>
        public int ToLayer(int bitmask)
        {
            int result = bitmask > 0 ? 0 : 31;
            while (bitmask > 1)
            {
                bitmask = bitmask >> 1;
                result++;
            }
            return result;
        }

    }
}
