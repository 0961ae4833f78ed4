/*
 * Plays confetti from four particle emitters placed at the screen edges as seen by uiCam. Awake
 * collects the particle renderers, positions the emitters and hides everything. Show repositions
 * the emitters, shuffles the materials and renderers, assigns materials round-robin, and turns on
 * the bottom pair at once. When spawnLeftRight is set, it turns on the left and right pair half a
 * second later. Hide deactivates the object and all four emitters.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace TalroDor.Internal
{
    public class UIConfettis : MonoBehaviour
    {
        public List<Material> materials;
        public Camera uiCam;
        public bool spawnLeftRight;
        public List<ParticleSystemRenderer> allParticles;

        public ParticleSystem leftParticleParent;
        public ParticleSystem rightParticleParent;
        public ParticleSystem bottomLeftParticleParent;
        public ParticleSystem bottomRightParticleParent;

        void InitListParticleRenderers()
        {
            // The list is built only once. A list already filled in the inspector is kept as is,
            // and the left and right renderers join only if spawnLeftRight is set at that moment.
            if (allParticles == null || allParticles.Count == 0)
            {
                allParticles = new List<ParticleSystemRenderer>();
                foreach (var item in bottomLeftParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                {
                    allParticles.Add(item);
                }
                foreach (var item in bottomRightParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                {
                    allParticles.Add(item);
                }
                if (spawnLeftRight)
                {
                    foreach (var item in leftParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                    {
                        allParticles.Add(item);
                    }
                    foreach (var item in rightParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                    {
                        allParticles.Add(item);
                    }
                }

            }
        }
        private void Awake()
        {
            InitListParticleRenderers();
            UpdateParticlePositions();
            Hide();
        }

        [ContextMenu("UpdateParticlePositions")]
        void UpdateParticlePositions()
        {
            Vector3 leftParticlePos = leftParticleParent.transform.position;
            // Screen pixel (0,0) maps to the left edge; the y comes from a point at 75% of the
            // screen's pixel height.
            leftParticlePos.x = uiCam.ScreenToWorldPoint(Vector3.zero).x;
            leftParticlePos.y = uiCam.ScreenToWorldPoint(uiCam.pixelHeight * 0.75f * Vector3.up).y;
            leftParticleParent.transform.position = leftParticlePos;
            Vector3 rightParticlePos = rightParticleParent.transform.position;
            // Mirroring across world x = 0 lands on the right edge only when the camera is centred
            // on x = 0.
            rightParticlePos.x = -leftParticlePos.x;
            rightParticlePos.y = leftParticlePos.y;
            rightParticleParent.transform.position = rightParticlePos;

            Vector3 bottomLeftParticlePos = bottomLeftParticleParent.transform.position;
            // This emitter sits at 75% of screen width and 5% of the height below the bottom edge;
            // the other one mirrors its x.
            bottomLeftParticlePos.x = uiCam.ScreenToWorldPoint(uiCam.pixelWidth * 0.75f * Vector3.right).x;
            bottomLeftParticlePos.y = uiCam.ScreenToWorldPoint(uiCam.pixelHeight * -0.05f * Vector3.up).y;
            bottomLeftParticleParent.transform.position = bottomLeftParticlePos;
            Vector3 bottomRightParticlePos = bottomRightParticleParent.transform.position;
            bottomRightParticlePos.x = -bottomLeftParticlePos.x;
            bottomRightParticlePos.y = bottomLeftParticlePos.y;
            bottomRightParticleParent.transform.position = bottomRightParticlePos;

        }
        public void Show()
        {
            UpdateParticlePositions();
            InitListParticleRenderers();
            // After the shuffles, materials are dealt round-robin: with 3 materials and 8
            // renderers, renderers 0, 3 and 6 get the first one.
            AARandom.Shuffle(materials);
            AARandom.Shuffle(allParticles);
            int count = 0;
            foreach (var item in allParticles)
            {
                // The effective fall stays 7.3575 units/s² whatever Physics.gravity is; with the
                // default -9.81 the modifier comes out as 0.75.
                item.GetComponent<ParticleSystem>().gravityModifier = -7.3575f / Physics.gravity.y;
                item.material = materials[count % materials.Count];
                item.trailMaterial = materials[count % materials.Count];
                count++;
            }

            gameObject.SetActive(true);
            leftParticleParent.gameObject.SetActive(false);
            rightParticleParent.gameObject.SetActive(false);
            bottomLeftParticleParent.gameObject.SetActive(false);
            bottomRightParticleParent.gameObject.SetActive(false);

            if (spawnLeftRight)
            {
                // The side emitters switch on 0.5 s after the bottom pair, through a DOTween
                // delayed call.
                DOVirtual.DelayedCall(0.5f, () => {
                    leftParticleParent.gameObject.SetActive(true);
                    rightParticleParent.gameObject.SetActive(true);
                });
            }

            bottomLeftParticleParent.gameObject.SetActive(true);
            bottomRightParticleParent.gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
            leftParticleParent.gameObject.SetActive(false);
            rightParticleParent.gameObject.SetActive(false);
            bottomLeftParticleParent.gameObject.SetActive(false);
            bottomRightParticleParent.gameObject.SetActive(false);
        }
    }
}
