/*
 * Turns a pointer swipe into a drawn stroke and then into a mesh extruded along a spline. A touch
 * start projects the pointer onto the drawing plane and starts new point and normal lists, which
 * stay parallel with one normal per point. Each swipe clamps the pointer to the plane bounds,
 * stores points spaced at least minLineLength apart until maxLineLength is used up, and previews
 * them with the line renderer. When the finger lifts, or the stroke is cut short, UpdateSpline
 * copies the points into the shared spline or a duplicate, smooths it, builds the mesh and
 * announces the result through events and an optional callback. Touch handlers are subscribed only
 * by StartDrawing. StopDrawing, OnDisable and OnDestroy unsubscribe them and erase the stroke.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static TalroDor.DrawClimber.AAPoolManager;
using DrawClimber = TalroDor.DrawClimber;
using Internal = TalroDor.Internal;
using TMPro;
using HedgehogTeam.EasyTouch;
using TalroDor.Internal.UI;
using System.Linq;
using TalroDor.Internal.SOEvent;
using TalroDor.DrawClimber.Upgrade;

namespace TalroDor.Internal.Spline
{
    [Serializable]
    public class IAALineDrawingExtrusion : MonoBehaviour
    {
        /// <summary>
        /// Counts touch releases, including ones that produced no mesh. It is reset only in Awake
        /// and is reported by OnLevelCompleted.
        /// </summary>
        [ReadOnly] int drawCountForLevel = 0;

        public Camera camera;

        public Spline splinePrefab;
        public Spline spline;
        public MeshAlongSplineV2 meshAlongSpline;

        public LineRenderer lineRenderer;
        /// <summary>
        /// Both components are scaled by Screen.height. For example, a ratio of (0, 0.05) on a 1920
        /// px tall screen gives a shift of (0, 96) px.
        /// </summary>
        public Vector2 fingerShiftScreenRatio;        
        /// <summary>
        /// Pixel offset added to the pointer before the raycast in GetRaycastPoint.
        /// </summary>
        private Vector2Int fingerShift;

        public Transform drawingPlane;
        public BoxCollider planeCollider;
        public Vector3 meshScale = Vector3.one;

        /// <summary>
        /// Added to each spline node's height after the axis swap in UpdateSpline.
        /// </summary>
        public float meshNormalShift = 0.25f;
        public float lineNormalShift = 0.1f;
        /// <summary>
        /// Extra length added outward at both ends of the stroke before the mesh is built.
        /// </summary>
        public float tipShiftExtrusion = 0;

        /// <summary>
        /// Hard cap on a stroke's accumulated length. Reaching it ends the stroke.
        /// </summary>
        public float maxLineLength = 4;
        public float minLineLength = 0.1f;
        /// <summary>
        /// Interpolated with levelMaxLineLength by the ink value in StartDrawing to give
        /// maxFullLineLength.
        /// </summary>
        public float levelOneLineLength = 1;
        public float levelMaxLineLength = 100;
        public bool activateOnAwake = false;

        public bool stopDrawingOnOtherLayer = true;
        public bool makeExtrusion = true;

        public Transform parentForSpline;
        public bool duplicateSpline;
        /// <summary>
        /// When positive, the mesh is rebuilt during a stroke every N frames, and the preview line
        /// stays visible.
        /// </summary>
        private int updateMeshEveryNFrame = 0;

        public bool duplicateLineRenderer = false;
        [HideInInspector]
        public List<LineRenderer> lineRenderers = new List<LineRenderer>();

        [HideInInspector]
        public List<Vector3> pointList;
        List<Vector3> normalList;

        int planeLayerMask;

        /// <summary>
        /// Length beyond which, with IncrementalInk, the pointer keeps moving but no more points
        /// are stored.
        /// </summary>
        float maxFullLineLength;

        public float drawingLerp = 0.1f;
        Bounds drawingBounds;
        /// <summary>
        /// When set, a raycast that misses the plane layer ends the stroke.
        /// </summary>
        public bool resetDrawingOutsideBounds = false;
        Plane virtualPlane;
        public bool castShadows = true;
        public bool receiveShadows = true;
        [SerializeField] private protected ArmUpgradePack armUpgradePack = null;

        [SerializeField] private protected GlobalFloat ink_value_to_use = null;

        [SerializeField] private protected AAGameEvent meshCreatedEvent = null;
        [SerializeField] private protected AAGameEvent startDrawingEvent = null;
        [SerializeField] private protected AAGameEvent stopDrawingEvent = null;
        [SerializeField] private protected AAGameEvent drawingEvent = null;
        [SerializeField] private protected AAGameEventVector3 drawingPointWithoutInkEvent = null;

        private Action<Spline> MeshCreatedCallback = null;

        [HideInInspector]
        public bool swipeDown = false;

        private Vector3 startPosition;
        private float joystickSize;
        private float dragSize;
        private float deadSize;
        private Vector2 screenSize;
        private Vector3? raycastPoint;
        private int fingerIndex;
        private Vector2 joystickPos = new Vector2();
        private Vector2 dif = new Vector2();
        private Vector2 difNorm = new Vector2();
        private float thumbDist;
        private float speed;
        private Vector2 joystickPosLerp = new Vector2();
        private Vector2 dragPosLerp = new Vector2();
        private Vector2 swipePosLerp = new Vector2();
        private float segmentLength = 0;
        [HideInInspector]
        public float totalSegmentLength = 0;
        private Vector3 diffPoints;
        private Vector3 lastPoint;
        private float realLineLength;
        private Vector3 mousePos;
        private Vector3 targetPos;
        private float enter;
        private Ray ray;
        private RaycastHit hit;
        private Vector3 currentNormalPoint;
        private SplineNode node;

        public virtual void Awake()
        {
            drawCountForLevel = 0;
            meshAlongSpline.scale = meshScale;
            // The spline and preview line stay hidden until a stroke produces points.
            spline.gameObject.SetActive(false);
            lineRenderer.gameObject.SetActive(false);

            // Stores a layer index, not a bitmask. GetRaycastPoint either compares it with the hit
            // layer or shifts it into a mask.
            planeLayerMask = drawingPlane.gameObject.layer;

            if (camera == null)
            {
                camera = Camera.main;
            }

            fingerShift = new Vector2Int((int)(Screen.height * fingerShiftScreenRatio.x), (int)(Screen.height * fingerShiftScreenRatio.y));

            pointList = new List<Vector3>();
            normalList = new List<Vector3>();

            UpdateBounds();
            if (activateOnAwake)
            {
                StartDrawing();
            }
        }

        public void UpdateBounds()
        {
            drawingBounds = planeCollider.bounds;
            virtualPlane = new Plane(planeCollider.transform.up, planeCollider.transform.position);
        }

        virtual public void SetMeshCreatedCallback(Action<Spline> callback)
        {
            MeshCreatedCallback = callback;
        }

        virtual public void SetParentForSpline(Transform parent, bool duplicate = true)
        {
            parentForSpline = parent;
            duplicateSpline = duplicate;
        }

        virtual public void StartDrawing()
        {
            // Mathf.Lerp clamps the ink value to 0..1. For example, 1 and 100 with ink 0.5 give
            // 50.5.
            maxFullLineLength = Mathf.Lerp(levelOneLineLength, levelMaxLineLength, ink_value_to_use.value);
            EnableTouch();
        }

        virtual public void StopDrawing(bool eraseSpline = true)
        {
            DisableTouch();
            if (eraseSpline)
            {
                EraseSpline();
            }
        }

        virtual public void EraseSpline()
        {
            if (lineRenderer)
                lineRenderer.gameObject.SetActive(false);
            swipeDown = false;
            totalSegmentLength = 0;
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();

            if (meshAlongSpline != null)
            {
                meshAlongSpline.DestroyObjects(0);
            }
            if (spline != null)
            {
                spline.gameObject.SetActive(false);
            }
        }

        virtual public void EraseSplinesInTransform(Transform parent)
        {
            MeshAlongSplineV2[] meshes = parent.gameObject.GetComponentsInChildren<MeshAlongSplineV2>();

            foreach (MeshAlongSplineV2 mesh in meshes)
            {
                if (mesh != null)
                {
                    mesh.DestroyObjects(0);
                }
                Destroy(mesh.gameObject);
            }
        }

        private void OnDisable()
        {
            StopDrawing(true);
        }

        private void OnDestroy()
        {
            StopDrawing(true);
        }

        void EnableTouch()
        {
            // Unsubscribing first keeps repeated StartDrawing calls from adding the handlers
            // twice. Removing a handler that is not subscribed does nothing.
            DisableTouch();
            EasyTouch.On_TouchStart += EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp += EasyTouchOnTouchUp;
            EasyTouch.On_Swipe += EasyTouchOnOnSwipe;
        }

        void DisableTouch()
        {
            EasyTouch.On_TouchStart -= EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp -= EasyTouchOnTouchUp;
            EasyTouch.On_Swipe -= EasyTouchOnOnSwipe;
        }

        virtual public void EasyTouchOnTouchStart(Gesture gesture)
        {
            // A touch is ignored while a stroke is in progress or when it starts outside the
            // screen; the right and top edges count as outside.
            if (swipeDown || gesture.position.x < 0 || gesture.position.x >= Screen.width || gesture.position.y < 0 || gesture.position.y >= Screen.height)
            {
                return;
            }
            // Bounds and plane are refreshed on every touch, so a moved plane is honoured.
            drawingBounds = planeCollider.bounds;
            virtualPlane = new Plane(planeCollider.transform.up, planeCollider.transform.position);
            ray = camera.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y, 0));
            // The ray is cast against the infinite mathematical plane, not the collider, so enter
            // is the distance to that plane.
            virtualPlane.Raycast(ray, out enter);
            mousePos = ray.GetPoint(enter);
            targetPos = mousePos;
            // Only x and y are checked against the bounds. A touch starting outside is rejected,
            // while swipes clamp to the bounds instead.
            if (targetPos.x < drawingBounds.min.x || targetPos.x > drawingBounds.max.x || targetPos.y < drawingBounds.min.y || targetPos.y > drawingBounds.max.y)
            {
                return;
            }
            // Clears the previous preview and the shared spline's mesh before the new stroke
            // starts.
            lineRenderer.gameObject.SetActive(false);
            meshAlongSpline.DestroyObjects(0);

            fingerShift = new Vector2Int((int)(Screen.height * fingerShiftScreenRatio.x), (int)(Screen.height * fingerShiftScreenRatio.y));

            swipeDown = true;
            totalSegmentLength = 0;
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();
            // Uses Input.mousePosition plus the finger shift, not gesture.position. On a miss the
            // lists stay empty and the first swipe adds the starting point through the else branch
            // below.
            raycastPoint = GetRaycastPoint(planeLayerMask);
            if (raycastPoint != null)
            {
                pointList.Add(raycastPoint.Value);
                lastPoint = raycastPoint.Value;
                normalList.Add(currentNormalPoint);
            }

            spline.gameObject.SetActive(false);
            // The depth is the camera-to-this-object distance along z. The result is flattened to
            // z = 0.
            startPosition = camera.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, Mathf.Abs(camera.transform.position.z - transform.position.z)));
            startPosition.z = 0;

            swipePosLerp = new Vector2(startPosition.x, startPosition.y);

            // Stored so that, while several fingers are down, moves and releases from other
            // fingers are ignored.
            fingerIndex = gesture.fingerIndex;
        }
        virtual public void EasyTouchOnTouchUp(Gesture gesture)
        {
            // With a single touch, any release ends the stroke.
            if (fingerIndex != gesture.fingerIndex && gesture.touchCount > 1)
            {
                return;
            }
            if (swipeDown)
            {
                // At least two points are needed to build a spline. A tap leaves the previous mesh
                // cleared and adds nothing.
                if (pointList.Count > 1)
                {
                    UpdateSpline(pointList, normalList);
                    stopDrawingEvent.Raise();
                    IMenuManager.DOCongrats(PerfectMessages.GetPerfectMessage());
                }
            }
            drawCountForLevel++;
            swipeDown = false;
        }

        /// <summary>
        /// Clears the stroke like EraseSpline but leaves the spline object's active state alone,
        /// and raises stopDrawingEvent.
        /// </summary>
        public void DiscardDrawing()
        {
            if (lineRenderer)
                lineRenderer.gameObject.SetActive(false);
            swipeDown = false;
            totalSegmentLength = 0;
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();
            if (meshAlongSpline != null)
            {
                meshAlongSpline.DestroyObjects(0);
            }
            stopDrawingEvent.Raise();
        }

        virtual public void EasyTouchOnOnSwipe(Gesture gesture)
        {
            if (!swipeDown)
            {
                return;
            }
            if (fingerIndex != gesture.fingerIndex && gesture.touchCount > 1)
            {
                return;
            }
            if (gesture.position.x < 0 || gesture.position.x >= Screen.width || gesture.position.y < 0 || gesture.position.y >= Screen.height)
            {
                return;
            }

            // The raycast here only gates the stroke and refreshes the normal. Stored positions
            // come from the virtual plane below. On a miss, currentNormalPoint keeps its previous
            // value.
            raycastPoint = GetRaycastPoint(planeLayerMask);
            if (raycastPoint == null && resetDrawingOutsideBounds)
            {
                // Ending the stroke here lets the block at the end of this method build the mesh
                // from the points gathered so far.
                swipeDown = false;
            }

            if (swipeDown)
            {
                drawingBounds = planeCollider.bounds;
                virtualPlane = new Plane(planeCollider.transform.up, planeCollider.transform.position);
                ray = camera.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y, 0));
                virtualPlane.Raycast(ray, out enter);
                mousePos = ray.GetPoint(enter);
                targetPos = mousePos;
                // Clamps x and y to the plane bounds. For example, bounds x of [-2, 2] and a
                // pointer at x 3 give x 2.
                if (targetPos.x < drawingBounds.min.x)
                {
                    targetPos.x = drawingBounds.min.x;
                }
                else if (targetPos.x > drawingBounds.max.x)
                {
                    targetPos.x = drawingBounds.max.x;
                }
                if (targetPos.y < drawingBounds.min.y)
                {
                    targetPos.y = drawingBounds.min.y;
                }
                else if (targetPos.y > drawingBounds.max.y)
                {
                    targetPos.y = drawingBounds.max.y;
                }
                if (pointList.Count > 0)
                {
                    // Distance is measured from lastPoint, the last accepted pointer position.
                    // Moves shorter than minLineLength are dropped and lastPoint stays put, so
                    // small moves add up until they reach the minimum.
                    diffPoints = targetPos - lastPoint;
                    segmentLength = diffPoints.magnitude;

                    if (segmentLength >= minLineLength)
                    {
                        totalSegmentLength += segmentLength;

                        // On overflow the segment is taken back out and a final point fills
                        // exactly the remainder. For example, max 4, a previous total of 3.7 and a
                        // segment of 0.5 add a point 0.3 along the move, measured from the last
                        // stored point, which can differ from lastPoint after ink-limited moves.
                        if (totalSegmentLength > maxLineLength)
                        {
                            totalSegmentLength -= segmentLength;
                            lastPoint = pointList[pointList.Count - 1] + diffPoints.normalized * (maxLineLength - totalSegmentLength);
                            pointList.Add(lastPoint);
                            normalList.Add(currentNormalPoint);
                            swipeDown = false;
                        }
                        else
                        {
                            // Past the ink limit, lastPoint and the total keep advancing but
                            // nothing is stored. The stroke's shape freezes while the length cap
                            // keeps counting.
                            if (DrawClimber.ABTestHandler.instance.IncrementalInk && totalSegmentLength > maxFullLineLength)
                            {
                                lastPoint = targetPos;
                                drawingPointWithoutInkEvent.Raise(targetPos);
                            }
                            else
                            {
                                lastPoint = targetPos;
                                pointList.Add(targetPos);
                                normalList.Add(currentNormalPoint);
                            }
                        }
                        // Raised when an accepted segment leaves exactly two stored points, which
                        // marks the start of a visible line.
                        if (pointList.Count == 2)
                        {
                            startDrawingEvent.Raise();
                        }
                        drawingEvent.Raise();
                    }
                }
                else
                {
                    // Reached only when the touch-start raycast missed, so the first point comes
                    // from the clamped plane position with the last known normal.
                    totalSegmentLength = 0;
                    pointList.Add(targetPos);
                    normalList.Add(currentNormalPoint);
                }
                if (pointList.Count > 1)
                {
                    UpdateLineRenderer(pointList.ToArray());
                }

            }

            // Only a stroke that ended during this call reaches this block, because of the early
            // return at the top; it builds when two or more points exist.
            if (pointList.Count > 1 && !swipeDown)
            {
                stopDrawingEvent.Raise();
                UpdateSpline(pointList, normalList);
            }
            else
            {
                // Rebuilds only on frames where Time.frameCount is a multiple of the setting,
                // while the stroke continues.
                if (updateMeshEveryNFrame > 0 && swipeDown && Time.frameCount % updateMeshEveryNFrame == 0 && pointList.Count > 1)
                {
                    stopDrawingEvent.Raise();
                    UpdateSpline(pointList, normalList);
                    return;
                }
            }
        }

        private Vector3? GetRaycastPoint(int layer, Vector3? pos = null)
        {
            if (Input.mousePosition.x < 0 || Input.mousePosition.x >= Screen.width || Input.mousePosition.y < 0 || Input.mousePosition.y >= Screen.height)
            {
                return null;
            }
            // The optional pos argument replaces the pointer ray with one from the camera toward
            // that world point.
            Ray ray = camera.ScreenPointToRay(Input.mousePosition + new Vector3(fingerShift.x, fingerShift.y, 0));
            if (pos != null)
            {
                ray = new Ray(camera.transform.position, pos.Value - camera.transform.position);
            }
            // In this mode the first collider hit on any layer must be on the plane's layer, so an
            // object in front blocks drawing. The other mode masks the raycast to the plane's
            // layer and ignores everything else.
            if (stopDrawingOnOtherLayer)
            {
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
                {
                    if (hit.transform.gameObject.layer == layer)
                    {
                        // Each hit stores its normal in a shared field that the callers pair with
                        // the next stored point.
                        currentNormalPoint = hit.normal;

                        return hit.point;
                    }
                    return null;
                }
            }
            else
            {
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << layer))
                {
                    currentNormalPoint = hit.normal;
                    return hit.point;
                }
            }
            return null;
        }

        void UpdateLineRenderer(Vector3[] points)
        {
            Vector3[] positions = new Vector3[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                // Each point is pushed out along its surface normal. For example, (1, 2, 0) with
                // normal (0, 0, -1) and a shift of 0.1 gives (1, 2, -0.1). This needs normalList
                // to be at least as long as points.
                positions[i] = points[i] + normalList[i] * lineNormalShift;
            }
            lineRenderer.gameObject.SetActive(true);
            lineRenderer.positionCount = positions.Length;
            lineRenderer.SetPositions(positions);
        }

        virtual public void ResetSplineTransform()
        {
            // Restores the shared spline's local transform before reuse, because UpdateSpline
            // rotates it and may reparent it.
            spline.transform.localPosition = Vector3.zero;
            spline.transform.localRotation = Quaternion.identity;
            spline.transform.localScale = Vector3.one;
        }

        void UpdateSpline(List<Vector3> wayPoints, List<Vector3> normals)
        {
            // Halves every waypoint in place, so the caller's list, usually pointList, is changed
            // too. For example, (2, 4, 0) becomes (1, 2, 0).
            if (DrawClimber.ABTestHandler.instance.DRAW_ANYWHERE)
                for (int i = 0; i < wayPoints.Count; i++)
                    wayPoints[i] *= 0.5f;

            if (duplicateLineRenderer)
            {
                // Copies the current preview line into a persistent object. The last copy in
                // lineRenderers later becomes the spline's parent.
                LineRenderer newLR = (Instantiate(lineRenderer.gameObject, transform) as GameObject).GetComponent<LineRenderer>();
                newLR.transform.localPosition = spline.transform.localPosition;
                if (parentForSpline != null)
                {
                    newLR.transform.SetParent(parentForSpline);
                }

                newLR.positionCount = lineRenderer.positionCount;
                Vector3[] positions = new Vector3[lineRenderer.positionCount];
                lineRenderer.GetPositions(positions);
                newLR.SetPositions(positions);

                lineRenderers.Add(newLR);
            }

            // Without extrusion only the optional line copy is kept, and no mesh events are
            // raised.
            if (!makeExtrusion)
            {
                return;
            }

            ResetSplineTransform();
            // The preview stays visible during periodic mid-stroke rebuilds and is hidden only
            // when those are off.
            if (updateMeshEveryNFrame <= 0)
            {
                lineRenderer.gameObject.SetActive(false);
            }
            Spline splineToUse = spline;
            MeshAlongSplineV2 meshAlongSplineToUse = meshAlongSpline;

            // A duplicate comes from the pool in play mode and from the prefab in the editor. It
            // brings its own mesh builder, which is given meshScale.
            if (duplicateSpline)
            {
                Spline newSpline;

                if (Application.isPlaying)
                    newSpline = DrawClimber.AAPoolManager.instance.GetNewSpline(transform);
                else
                {
                    newSpline = Instantiate(splinePrefab, transform) as Spline;
                }
                newSpline.transform.localPosition = spline.transform.localPosition;

                splineToUse = newSpline;
                meshAlongSplineToUse = newSpline.gameObject.GetComponent<MeshAlongSplineV2>();
                meshAlongSplineToUse.scale = meshScale;
            }

            meshAlongSplineToUse.castShadows = castShadows;
            meshAlongSplineToUse.receiveShadows = receiveShadows;
            int pointCount = wayPoints.Count;

            // Each end is moved outward along its last segment. For example, points (0,0,0) and
            // (1,0,0) with a shift of 0.5 move the first point to (-0.5,0,0). With a zero-length
            // end segment, the end point collapses onto its neighbour instead.
            if (tipShiftExtrusion != 0 && wayPoints.Count > 3)
            {
                Vector3 dir = (wayPoints[0] - wayPoints[1]);
                float dirMagnitude = dir.magnitude;
                if (dirMagnitude == 0)
                    dirMagnitude = 0.00001f;

                wayPoints[0] = wayPoints[1] + dir / dirMagnitude * (dirMagnitude + tipShiftExtrusion);

                dir = (wayPoints[wayPoints.Count - 1] - wayPoints[wayPoints.Count - 2]);
                dirMagnitude = dir.magnitude;
                if (dirMagnitude == 0)
                    dirMagnitude = 0.00001f;

                wayPoints[wayPoints.Count - 1] = wayPoints[wayPoints.Count - 2] + dir / dirMagnitude * (dirMagnitude + tipShiftExtrusion);
            }

            // Grows or shrinks the node list to match the point count, but never removes nodes
            // below two.
            while (splineToUse.nodes.Count < pointCount)
            {
                splineToUse.AddNode(new SplineNode(Vector3.zero, Vector3.zero));
            }

            while (splineToUse.nodes.Count > pointCount && splineToUse.nodes.Count > 2)
            {
                splineToUse.RemoveNode(splineToUse.nodes.Last());
            }

            // With this -90° X rotation, a node (x, z + s, y) sits at (x, y, -(z + s)) on the
            // spline's parent axes, so the y/z swap below turns the spline back into the drawing
            // orientation.
            splineToUse.transform.localRotation = Quaternion.Euler(-90f, 0, 0);

            for (int i = 0; i < wayPoints.Count; i++)
            {
                node = splineToUse.nodes[i];

                Vector3 point = transform.InverseTransformPoint(wayPoints[i]);

                node.Position = new Vector3(point.x, point.z + meshNormalShift, point.y);
                node.Up = Vector3.up;
            }

            // Smoothing runs after all node positions are set, and the skin is applied before
            // FastInit builds the mesh.
            splineToUse.gameObject.GetComponent<SplineSmoother>().SmoothAll();
            if (armUpgradePack != null)
            {
                meshAlongSplineToUse.UpdateSkin(armUpgradePack.GetCurrent());
            }
            meshAlongSplineToUse.FastInit();

            if (duplicateLineRenderer)
            {
                // In each branch, the mesh-created event is raised before the callback.
                splineToUse.transform.SetParent(lineRenderers[lineRenderers.Count - 1].transform);
                meshCreatedEvent.Raise();
                if (MeshCreatedCallback != null)
                {
                    MeshCreatedCallback(splineToUse);
                }
            }
            else if (parentForSpline != null)
            {
                // The parent is moved to the spline's position first. SetParent keeps world
                // placement by default, so the spline stays where it was drawn.
                parentForSpline.transform.position = splineToUse.transform.position;
                splineToUse.transform.SetParent(parentForSpline);
                meshCreatedEvent.Raise();
                if (MeshCreatedCallback != null)
                {
                    MeshCreatedCallback(splineToUse);
                }
            }
            else
            {
                meshCreatedEvent.Raise();
                if (MeshCreatedCallback != null)
                {
                    MeshCreatedCallback(splineToUse);
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            if (planeCollider != null && drawingPlane != null)
            {
                Gizmos.DrawWireCube(planeCollider.bounds.center, planeCollider.bounds.size);
            }
        }

        /// <summary>
        /// Reports a custom Draw_Count event with the level and the release count. The count is not
        /// reset here.
        /// </summary>
        public void OnLevelCompleted(int level, bool success, int score)
        {

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["Level"] = level;
            parameters["Count"] = drawCountForLevel;
            DalmevanSauce.TrackCustomEvent("Draw_Count", parameters);
        }
    }
}
