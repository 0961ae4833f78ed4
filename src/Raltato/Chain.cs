/*
 * Lays out a chain of prefab instances along the object's right axis, centred on its position, at
 * Awake. ChainLengthRecalculateMeshes cycles through prefabs to total the x widths of their
 * renderers and caches those renderers in _meshRenderers. Build reads that cache by index to step
 * each piece's position. Each piece sits under a "SpringObject" wrapper with a kinematic
 * "ConnectedRigidBody" sibling, and its ChainObject, added if absent, receives that body plus the
 * mass, spring and damper settings.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Raltato
{
    public class Chain : MonoBehaviour
    {
        [Header("Settings")]
        public int length;
        [Tooltip("Mass for each bridge plank, changes bridge flexibility")]
        public float objectsMass = 0.2f;
        public float objectsSpring = 100;
        public float objectsDamper = 8;

        public List<GameObject> prefabs;
        public Transform objectsParent;

        public float spaceX;

        private List<MeshRenderer> _meshRenderers = new List<MeshRenderer>();

        void Awake()
        {
            Build();
        }

        private float ChainLengthRecalculateMeshes()
        {
            // The cache counts as fresh when it holds as many renderers as there are pieces, and
            // the loop below adds one per piece.
            if (_meshRenderers.Count == this.length)
                return ChainLength();
            _meshRenderers.Clear();

            GameObject go;
            int count = prefabs.Count;
            float length = 0;
            // this.length is the piece count field, while the local length is the running width
            // total.
            for (int i = 0; i < this.length; i++)
            {
                go = prefabs[i % count];
                if (go == null)
                    return -1;
                if (this.length == 0)
                    length += 0;
                else
                {
                    var rend = go.transform.GetComponentInChildren<MeshRenderer>();
                    if (!rend)
                    {
                        Debug.LogError("Chain : Missing Renderer");
                        // A null prefab or a missing renderer returns −1, so Build then starts
                        // from −(−1)/2 = 0.5.
                        return -1;
                    }
                    _meshRenderers.Add(rend);
                    length += rend.bounds.size.x;
                }
            }
            return length;
        }

        private float ChainLength()
        {
            float length = 0;
            foreach (MeshRenderer rend in _meshRenderers)
                length += rend.bounds.size.x;
            return length;
        }

        public void Build()
        {
            Clear();

            GameObject g, spring, rigidbody, spawnedGo;
            MeshRenderer meshRend;

            int count = prefabs.Count;
            if (count == 0)
                return;

            // Starts at minus half the total width to centre the pieces. Three pieces of width 2
            // with spaceX 0 give a total of 6 and a start of −3, placing the pieces at −2, 0 and
            // 2.
            float currentLenght = - (ChainLengthRecalculateMeshes() + (length + 1) * spaceX) / 2;

            for (int i = 0; i < length; i++)
            {
                spring = new GameObject("SpringObject");
                rigidbody = new GameObject("ConnectedRigidBody");
                spawnedGo = prefabs[i % count];
                if (spawnedGo == null)
                {
                    // The two empty objects just made are destroyed and building stops, which
                    // keeps any pieces already placed.
                    Destroy(spring);
                    Destroy(rigidbody);
                    Debug.LogError("Chain : Null gameObject in list");
                    return;
                }
                if (i >= _meshRenderers.Count)
                {
                    Destroy(spring);
                    Destroy(rigidbody);
                    Debug.LogError("Chain : Missing Renderer");
                    return;
                }
                meshRend = _meshRenderers[i % count];
                currentLenght += meshRend.bounds.size.x / 2 + spaceX;

                spring.transform.SetParent(objectsParent);
                SUtil.SetScale(spring.transform, 1);
                g = Instantiate(spawnedGo, spring.transform);
                rigidbody.transform.SetParent(spring.transform);
                spring.transform.localPosition = currentLenght * transform.right;
                g.transform.localPosition = Vector3.zero;
                rigidbody.transform.localPosition = Vector3.zero;

                ChainObject spring_Script = g.GetComponent<ChainObject>();
                if (!spring_Script)
                    spring_Script = g.AddComponent<ChainObject>();

                Rigidbody rb = rigidbody.AddComponent<Rigidbody> ();
                // The kinematic body is not moved by physics and is handed to
                // ChainObject.BuildObject with the spring settings.
                rb.isKinematic = true;
                spring_Script.BuildObject(rb, objectsMass, objectsSpring, objectsDamper);

                // The second half-width moves the cursor to the piece's far edge before the next
                // piece adds its own half-width.
                currentLenght += meshRend.bounds.size.x / 2;
			}
		}

        public void Clear()
        {
            int i = 0;
            GameObject[] allGO = new GameObject[objectsParent.childCount];
            foreach (Transform go in objectsParent)
            {
                allGO[i] = go.gameObject;
                i++;
            }
            foreach (GameObject go in allGO) {
                Destroy(go.gameObject);
            }
        }

        void OnDrawGizmos()
        {
            // This also runs the recalculation in the editor, which refreshes the renderer cache.
            float lenght = ChainLengthRecalculateMeshes();
            Transform t = transform;
            Vector3 pos = t.position;
            Vector3 right = t.right;
            Gizmos.DrawLine(pos - right * lenght / 2, pos + right * lenght / 2);
        }
    }
}
