/*
 * Holds the spline and spline mesh builder for one drawn arm shape. Init copies the shadow flags
 * into the builder before FastInit, so set them before calling it. Clear destroys what any
 * MeshAlongSplineV2, MeshAlongSpline or PrefabAlongSpline child produced.
 */
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class ArmShape : AAMonoBehaviour
    {
        public bool castShadows = true;
        public bool receiveShadows = false;
        
        [SerializeField]
        public Spline spline;
        
        [SerializeField]
        public MeshAlongSplineV2 meshAlongSpline;
        
        

        public GlobalString[] portionFeatures;
        
        public void Init()
        {
            
            meshAlongSpline.castShadows = castShadows;
            meshAlongSpline.receiveShadows = receiveShadows;
            meshAlongSpline.FastInit(false, null, null) ;

        }

        /// <summary>
        /// Each mesh component type is handled in its own block. Every component destroys its
        /// objects and its parent spline, so Clear works whichever builder made the shape.
        /// </summary>
        public void Clear()
        {
            {
                var scripts = transform.GetComponentsInChildren<MeshAlongSplineV2>();
                for (var i = 0; i < scripts.Length; i++) {
                    scripts[i].DestroyObjects(0);
                    scripts[i].DestroyParentSpline() ;
                }
            }

            {
                var scripts = transform.GetComponentsInChildren<MeshAlongSpline>();
                for (var i = 0; i < scripts.Length; i++) {
                    scripts[i].DestroyObjects(0) ;
                    scripts[i].DestroyParentSpline() ;
                }
            }
            foreach (var m in transform.GetComponentsInChildren<PrefabAlongSpline>())
            {
                m.DestroyAll();
               
            }
        }
    }
}
