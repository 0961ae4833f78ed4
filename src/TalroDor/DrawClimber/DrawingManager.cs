/*
 * Connects the line drawing extrusion component to the player. Init registers OnMeshCreated as the
 * mesh callback. Each finished mesh's spline then starts a kinematic player and gives it new arms.
 * Start and stop calls show or hide the drawing plane. Drawing slows Time.timeScale to a global
 * value, and stopping restores it to 1. The class also keeps at most one tutorial animation, which
 * is destroyed through a callback once its hide animation ends.
 */
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class DrawingManager : MonoBehaviour
    {
        public Player player;
        public AALineDrawingExtrusion lineDrawingExtrusion;
        public GlobalFloat drawingTimeScale;
        
        private bool isRunning;

        /// <summary>
        /// False while a hide animation is running, even though tutoAnim is still set until
        /// DestroyTutoAnim runs.
        /// </summary>
        public bool IsTutoShowing()
        {
            if (waitingForDestroy)
                return false;
            
            return tutoAnim != null;
        }

        /// <summary>
        /// Zero unless the draw-anywhere test flag is on, in which case every tutorial is placed 3
        /// units below the drawing plane.
        /// </summary>
        private Vector3 tutoShiftPosition = Vector3.zero;

        private void Awake()
        {
            // isInit is checked first, so instance is only read once the handler is set up.
            if (ABTestHandler.isInit && ABTestHandler.instance.DRAW_ANYWHERE)
                tutoShiftPosition = new Vector3(0f, -3f, 0f);
        }

        public void Init(Player player)
        {
            this.player = player;
            lineDrawingExtrusion.SetMeshCreatedCallback(OnMeshCreated);
            lineDrawingExtrusion.HideDrawingPlane(false);
        }
        
        public void StartDrawing()
        {
            lineDrawingExtrusion.ShowDrawingPlane(true);
            lineDrawingExtrusion.StartDrawing();
        }

        public void StopDrawing(string why = "")
        {
            lineDrawingExtrusion.HideDrawingPlane(true);
            lineDrawingExtrusion.StopDrawing(true);
            // Resets the slow-down that OnStartDrawing may have applied.
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Overload with the level-completed parameter list; the arguments are ignored.
        /// </summary>
        public void StopDrawing(int currentLevel, bool parfect, int score)
        {
            StopDrawing("");
        }
        
        public void OnStartDrawing()
        {
            // Slows the game while the user draws; OnStopDrawing and StopDrawing set it back to 1.
            Time.timeScale = drawingTimeScale.Get();
            HideTutoAnim();
            HapticHelper.MediumImpact();
        }

        public void OnStopDrawing()
        {
            Time.timeScale = 1f;
            HapticHelper.MediumImpact();
        }

        public void OnDrawing()
        {
            HapticHelper.LightImpact();
        }

        public TutoAnimation tutoAnimationPrefab;
        public TutoAnimation tutoAnimationTunnelPrefab;
        public TutoAnimation tutoAnimationBlockedPrefab;

        private TutoAnimation tutoAnim;

        /// <summary>
        /// Set between the start of a hide animation and its completion callback.
        /// </summary>
        bool waitingForDestroy;
        
        public void HideTutoAnim()
        {
            if (tutoAnim != null)
            {
                waitingForDestroy = true;
                // DestroyTutoAnim runs as the completion callback, so the instance lives until the
                // hide animation ends.
                tutoAnim.HideAnimation(DestroyTutoAnim);
            }
        }
        
        public void DestroyTutoAnim()
        {
            waitingForDestroy = false;
            // Expects tutoAnim to be set, as it is when called from the HideTutoAnim callback.
            Destroy(tutoAnim.gameObject);
            tutoAnim = null;
        }
        
        public void OnMeshCreated(Spline spline)
        {
            // The first mesh starts a player whose rigidbody is still kinematic; later meshes only
            // replace the arms.
            if (player.rigidBody.isKinematic)
            {
                player.StartPlayer();
            }
            player.CreateNewArms(spline);
        }

        public void ShowNewTutoAnimation(TUTO_TYPE tutoType)
        {
            // Only one tutorial at a time; requests made while one exists, including one being
            // hidden, are ignored.
            if (tutoAnim != null)
                return;
            
            // Each case spawns its prefab under the extrusion at the shifted plane position. An
            // unlisted value spawns nothing and leaves tutoAnim null.
            switch (tutoType)
            {
                case TUTO_TYPE.NORMAL:
                    tutoAnim = Instantiate(tutoAnimationPrefab, lineDrawingExtrusion.transform);
                    tutoAnim.transform.position = lineDrawingExtrusion.drawingPlane.transform.position + tutoShiftPosition;
                    tutoAnim.Init();
                    tutoAnim.ShowAnimation();
                    break;
                
                case TUTO_TYPE.TUNNEL:
                    tutoAnim = Instantiate(tutoAnimationTunnelPrefab, lineDrawingExtrusion.transform);
                    tutoAnim.transform.position = lineDrawingExtrusion.drawingPlane.transform.position + tutoShiftPosition;
                    tutoAnim.Init();
                    tutoAnim.ShowAnimation();
                    break;
                
                case TUTO_TYPE.BLOCKED:
                    tutoAnim = Instantiate(tutoAnimationBlockedPrefab, lineDrawingExtrusion.transform);
                    tutoAnim.transform.position = lineDrawingExtrusion.drawingPlane.transform.position + tutoShiftPosition;
                    tutoAnim.Init();
                    tutoAnim.ShowAnimation();
                    break;
            }
        }
    }
}
