/*
 * One level marker on the map. It holds its cylinder, connector renderer, label, neighbouring
 * markers and state entry, and the theme sets its materials, particle colour and text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal {
    public class IWorldMapLevel : MonoBehaviour {
        [SerializeField] int level;
        [SerializeField] ParticleSystem particleCurrentLevel;
        [SerializeField] IThemeData myData;
        public Renderer cylinderRenderer;

        public Renderer rendererBetweenObstacle;
        public Transform betweenLevel;
        public IWorldMapLevel before;
        public IWorldMapLevel after;
        [SerializeField] public TMP_Text textLevel;

        public Vector3 lookAtVector = Vector3.up;

        public void ActivatePartice(bool _activate) {
            particleCurrentLevel.gameObject.SetActive(_activate);
        }

        public void SetParticleColor(Color c) {
            particleCurrentLevel.startColor = c;
        }

        public void SetData(IThemeData _myData) {
            myData = _myData;
        }

        public void SetCylinderRenderer(Material mat) {
            cylinderRenderer.sharedMaterial = mat;
        }

        public void SetRendererBetween(Material mat) {
            rendererBetweenObstacle.sharedMaterial = mat;
        }

        public void DOAnimScale() {
            // Relative yoyo tweens loop forever, adding 2 to X and Z scale over one second and
            // then returning.
            cylinderRenderer.transform.DOScaleX(2, 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
            cylinderRenderer.transform.DOScaleZ(2, 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        }

        public void SetText(int i) {
            level = i;
            // Stores the number and shows it on the label.
            textLevel.SetText(i.ToString(), true);
        }
    }
}
