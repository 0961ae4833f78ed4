/*
 * One segment of a level, spawned by Level and placed so its start marker meets the previous
 * segment's end marker, with prevPortion and nextPortion linking neighbours. The chained init
 * thins the checkpoint, and both inits call Build, which binds the child PortionEnd and
 * regenerates spline-driven meshes and prefabs among the children. Clear tears those generated
 * objects down, and portionIsCleared checks the spline mesh setup. OnTriggerExitPortionEnd
 * destroys the previous segment, and destruction unlinks a segment first.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal;
using System;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Spline;


namespace TalroDor.DrawClimber
{
    [System.Serializable]
    public class LevelPortion : PrefabMonoBehavior
    {
        [SerializeField]
        public string NAME;

		[SerializeField]
		private int difficulty;
		
        [NonSerialized]
        public Level level;
        [NonSerialized]
        public int portionIndex;
        [NonSerialized]
        public LevelPortion prevPortion;
        [NonSerialized]
        public LevelPortion nextPortion;
		
        [SerializeField]
        public CheckPoint checkPoint;
        public PortionEnd portionEnd;

		[SerializeField]
		private Transform startPosition;
		
        [SerializeField]
        private Transform endPosition;

        [SerializeField]
        private List<Item> levelPortionItems = new List<Item>();
        [SerializeField]
        public MeshBender meshBenderPrefab;
        [SerializeField]
        public SplineMeshColliderContainer meshColliderPrefab;
        [SerializeField]
        public ARMS_OPPONENT_ENUM _ARMS_OPPONENT_ENUM;
        [SerializeField]
        public float distanceStartEnd;
        public GlobalString PORTION_FEATURE;


        bool isPlayer = false;

        /// <summary>
        /// Destroying the previous portion runs its OnDestroy, clearing its own links; prevPortion
        /// here then refers to a destroyed object that Unity compares equal to null.
        /// </summary>
        public void OnTriggerExitPortionEnd()
        {
            if (prevPortion != null)
            {
                Destroy(prevPortion.gameObject);
            }
        }

		public int getDifficulty()
		{
			return difficulty;
		}
		
        public List<Item> getLevelPortionItems()
        {
            return levelPortionItems;
        }

		public Transform getStartPosition()
		{
			return startPosition;
		}
		public Transform getEndPosition()
		{
			return endPosition;
		}


        [ContextMenu("**** * * ** * **** InitPortionEnd")]
        void InitPortionEnd()
        {
            // Throws if no PortionEnd exists among the children, since the back-link is set
            // without a check.
            portionEnd = GetComponentInChildren<PortionEnd>();
            portionEnd.myPortion = this;
        }

        public void InitLevelPortion(Level l, LevelPortion portion, int index, bool isPlayer = true, int nbPortions = 0)
        {
            this.isPlayer = isPlayer;

            this.level = l;
            this.portionIndex = index;
            // Scales the start marker's local offset by the level's x scale only. Example:
            // previous end at x 40, start marker at local x 2, scale 1.5 gives x 37, so the start
            // lands on 40.
            transform.position = portion.endPosition.position - startPosition.localPosition * l.transform.localScale.x;

            this.prevPortion = portion;
            portion.nextPortion = this;
            this.nextPortion = null;
			
			this.InitCheckPoint(index, nbPortions);

            this.InitPortionEnd();

            Build();
        }
        /// <summary>
        /// Used for the first portion: placed in level-local space with its start marker at pos,
        /// index 0, no links and no checkpoint change.
        /// </summary>
        public void InitLevelPortion(Level l, Vector3 pos, bool isPlayer = true, int nbPortions = 0)
        {
            this.isPlayer = isPlayer;

            this.level = l;
            this.portionIndex = 0;
            transform.localPosition = pos - startPosition.localPosition * l.transform.localScale.x;

            this.prevPortion = null;
            this.nextPortion = null;

            Build();
        }
		
		/// <summary>
		/// Only interior portions, index 1 to nbPortions minus 2, are switched: with an even count
		/// even indices keep their checkpoint, with an odd count odd ones do. Example: six portions
		/// leave 2 and 4 on and 1 and 3 off; five leave 1 and 3 on and 2 off. With nbPortions 0
		/// nothing changes.
		/// </summary>
		void InitCheckPoint(int index,int nbPortions)
		{
			if(checkPoint == null)
				return;
			
			if(index > 0 && index < nbPortions -1)
			{
				if (nbPortions % 2 == 0)
				{
					checkPoint.gameObject.SetActive(index % 2 == 0);
				}
				else
				{
					checkPoint.gameObject.SetActive(index % 2 == 1);
				}
			}

            // The second-to-last portion also hides an active checkpoint lying within 12 world
            // units in x of its end marker.
            if (index == nbPortions - 2 && checkPoint.gameObject.activeSelf && Mathf.Abs(checkPoint.transform.position.x - getEndPosition().position.x) < 12)
            {
                checkPoint.gameObject.SetActive(false);
            }
		}

        /// <summary>
        /// Unlinks first; outside play mode the GameObject stays in place.
        /// </summary>
        public void DestroyLevelPortion()
        {
            this.level = null;
            this.portionIndex = 0;
            this.prevPortion = null;
            this.nextPortion = null;
            if (Application.isPlaying) Destroy(this.gameObject);
        }

        void OnDestroy()
        {
            this.DestroyLevelPortion();
        }

        void OnDisable()
        {
        }


        /// <summary>
        /// False while a MeshBender child remains, or when a MeshAlongSplineV2 has fewer than two
        /// mesh prefabs or a null one; with no such components it is true.
        /// </summary>
        public bool portionIsCleared()
        {
            if (transform.GetComponentInChildren<MeshBender>() != null)
                return false;
            if (transform.GetComponentsInChildren<MeshAlongSplineV2>() == null)
            {
                Debug.LogError(this.name + " PLEASE CHECK LIST SPLINE PREFABS!");
                return false;
            }
            foreach (var mas2 in transform.GetComponentsInChildren<MeshAlongSplineV2>())
            {
                if (mas2.meshPrefab.Count < 2)
                {
                    Debug.LogError(this.name + " PLEASE CHECK LIST SPLINE PREFABS!");
                    return false;
                }

                foreach (var mas2ci in mas2.meshPrefab)
                {
                    if (mas2ci == null)
                    {
                        Debug.LogError(this.name + " PLEASE CHECK LIST SPLINE PREFABS!");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Covers all three spline component kinds; the V2 ones are also flagged to stop updating
        /// and to need init again.
        /// </summary>
        public void Clear()
        {
            var meshesAloneSpline = this.gameObject.transform.GetComponentsInChildren<MeshAlongSplineV2>();
            for (int i = 0; i < meshesAloneSpline.Length; i++)
            {
                meshesAloneSpline[i].DestroyObjects(0);
                meshesAloneSpline[i].DestroyParentSpline();
                meshesAloneSpline[i].updateSpline = false;
                meshesAloneSpline[i].isInit = false;
            }

            var meshesAloneSplineV1 = this.gameObject.transform.GetComponentsInChildren<MeshAlongSpline>();
            for (int i = 0; i < meshesAloneSplineV1.Length; i++)
            {
                meshesAloneSplineV1[i].DestroyObjects(0);
                meshesAloneSplineV1[i].DestroyParentSpline();
            }

            var prefabsAlongSpline = this.gameObject.transform.GetComponentsInChildren<PrefabAlongSpline>();
            foreach (var prefabAlongSpline in prefabsAlongSpline)
            {
                prefabAlongSpline.DestroyAll();
            }
        }

        public void Build(MeshBender mb = null, SplineMeshColliderContainer mc = null)
        {
            InitPortionEnd();
            // Only in edit mode are old generated objects cleared before rebuilding.
            if (!Application.isPlaying)
                Clear();

            var meshesAloneSpline = this.gameObject.transform.GetComponentsInChildren<MeshAlongSplineV2>();
            for (int i = 0; i < meshesAloneSpline.Length; i++)
            {
                if (Application.isPlaying)
                {
                    meshesAloneSpline[i].updateSpline = true;
                    // FastInit is told whether the game is playing; mb and mc stay null unless
                    // Build comes through InitPortion.
                    meshesAloneSpline[i].FastInit(true, mb, mc);
                }
                else
                {
                    meshesAloneSpline[i].updateSpline = true;
                    meshesAloneSpline[i].FastInit(false, mb, mc);
                }
            }

            var meshesAloneSplineV1 = this.gameObject.transform.GetComponentsInChildren<MeshAlongSpline>();
            for (int i = 0; i < meshesAloneSplineV1.Length; i++)
            {
                meshesAloneSplineV1[i].UpdateMeshPrefab();
                meshesAloneSplineV1[i].CheckSplineLengthChange();
                meshesAloneSplineV1[i].Init();
            }

            var prefabsAlongSpline = this.gameObject.transform.GetComponentsInChildren<PrefabAlongSpline>();
            for (int i = 0; i < prefabsAlongSpline.Length; i++)
            {
                // These are emptied and flagged for regeneration, not rebuilt here.
                prefabsAlongSpline[i].DestroyAll();
                prefabsAlongSpline[i].toUpdate = true;
            }
        }
        [ContextMenu("INIT PORTION")]
        public void InitPortion()
        {
            // Level.GetPortionFeatureAt returns this value, so it must be set first.
            if (PORTION_FEATURE == null)
                throw new System.Exception("RENSIGNER LA FEATURE POUR CETTE PORTION : " + this.name);
            Build(this.meshBenderPrefab, this.meshColliderPrefab);
        }


    }

}
