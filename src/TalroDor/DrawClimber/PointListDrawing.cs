/*
 * Draws a stroke as a trail of pooled dot objects. When the IncrementalInk flag is on, Start
 * builds a hidden, scaled template dot and pre-creates 100 copies under PoolParent. Draw moves one
 * dequeued dot to each accepted position under DotsParent. OnDrawEnded returns all used dots to
 * the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalroDor.DrawClimber
{
    public class PointListDrawing : MonoBehaviour
    {
        public float Size = 10f;
        public GameObject DotPrefab;
        public Transform DotsParent;
        public Transform PoolParent;

        private Transform _dot;
        private float _sqrDistMin = 0.001f;
        private float _sqrDistMax = 2;
        private float _distPowMultiplicator = 10f;
        private float _pointsForMaxDist = 20f;
        List<Vector3> drawPoints = new List<Vector3>();
        List<Transform> usedDots = new List<Transform>();
        Queue<Transform> pooledDots = new Queue<Transform>();
        public void OnDrawStart()
        {
        }

        public void OnDrawEnded()
        {
            ClearAllDrawing();
        }

        public void Draw(Vector3 pos)
        {
            if (usedDots.Count > 0)
            {
                Transform lastPoint = usedDots[usedDots.Count - 1];
                // The minimum squared spacing grows steeply with dot count: Lerp(0.001, 2,
                // (count/20)^10). With 10 dots it is about 0.003; from 20 dots on, Lerp clamps it
                // at 2.
                float distanceMin = Mathf.Lerp(_sqrDistMin, _sqrDistMax, Mathf.Pow(usedDots.Count / _pointsForMaxDist,
                    _distPowMultiplicator));
                
                if ((lastPoint.position - pos).sqrMagnitude < distanceMin)
                    return;
            }

            var dot = GetDot();
            dot.position = pos;
        }

        public void Start()
        {
            // With the flag off, no template or pool is created.
            if (ABTestHandler.instance.IncrementalInk == false)
                return;
            
            // The template stays inactive and is only cloned; the copies are activated in
            // CreateNewDot.
            _dot = Instantiate(DotPrefab.gameObject, Input.mousePosition, Quaternion.identity).transform;
            _dot.gameObject.transform.SetParent(this.transform, false);
            _dot.gameObject.SetActive(false);
            _dot.transform.localScale = new Vector3(Size, Size, 1f);
            CreatePool();
        }

        private void CreatePool()
        {
            for (int i = 0; i < 100; i++)
            {
                CreateNewDot();
            }
        }

        private Transform CreateNewDot()
        {
            Transform dot = Instantiate(_dot.gameObject, PoolParent).transform;
            dot.gameObject.SetActive(true);
            pooledDots.Enqueue(dot.transform);
            return dot;
        }

        private Transform GetDot()
        {
            if (pooledDots.Count > 0)
            {
                Transform dot = pooledDots.Dequeue();
                if (dot != null)
                {
                    usedDots.Add(dot);
                    dot.SetParent(DotsParent, false);
                    return dot;
                }
            }

            // An empty pool or a destroyed dot adds a fresh dot, and the recursion dequeues again
            // until a live dot is found.
            CreateNewDot();
            return GetDot();
        }
       
        public void ClearAllDrawing()
        {
            // Returned dots keep their position and active state, and are only reparented and
            // requeued.
            foreach (var dot in usedDots)
            {
                dot.SetParent(PoolParent, false);
                pooledDots.Enqueue(dot);
            }
            
            usedDots.Clear();
        }
    }
}
