using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Copies of a prefab set along the spline it sits on, every `spacing`; rebuilt on the next
    /// Update when toUpdate is set.
    /// </summary>
    public class PrefabAlongSpline : MonoBehaviour
    {
        public Spline spline;
        public GameObject prefab;
        public float spacing = 1f;
        public bool toUpdate;

        void Update()
        {
            if (!toUpdate) return;
            toUpdate = false;
            DestroyAll();
            if (spline == null) spline = GetComponent<Spline>();
            if (spline == null || prefab == null || spacing <= 0f) return;
            for (float d = 0f; d <= spline.Length; d += spacing)
            {
                var sample = spline.GetSampleAtDistance(d);
                var copy = Instantiate(prefab, transform);
                copy.transform.localPosition = sample.location;
            }
        }

        public void DestroyAll()
        {
            foreach (Transform child in transform) Destroy(child.gameObject);
        }
    }
}
