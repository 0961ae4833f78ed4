/*
 * Builds a level by instantiating a serialized list of portion prefabs under this object, chaining
 * each onto the end of the previous one, then applying optional per-portion offsets and rotations.
 * Init places the level and the player, then starts BuildAllPortions. That coroutine spreads
 * instantiation over frames and measures renderer bounds to derive game-over limits. It also sets
 * up coins and possibly a ChestRoom key, then hands the bounds to the callback. Build, Clear and
 * Reset rebuild synchronously, without frame waits, bounds, coins or key, and Clear(true) turns
 * hand-made moves of portions into offsets. Once built, the in-scene list answers progress-ratio
 * and portion-feature queries by x position.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PathologicalGames;
using TalroDor.Internal;
using System;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalraTia.Tech.ChestRoom;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Unity adds an AAGameEventGameObject to the same GameObject when this component is added, and
    /// keeps it there.
    /// </summary>
    [System.Serializable]
    [RequireComponent(typeof(AAGameEventGameObject))]
    public class Level : LevelInterface
    {

        Queue<GameObject> portionsToDestroyed = new Queue<GameObject>();

        public bool isFixLonger;

        [SerializeField]
        private GlobalBool gameHasStarted;
        private int addQueueCount;

        public void OnAddPortionToDestroyedQueue(GameObject portionGO)
        {
        }

        bool DRAWCLIMBERLEVEL_isBonusLevel;

        [SerializeField]
        public List<TalroDor.DrawClimber.Item> allItems;
        /// <summary>
        /// Rebuilds allItems from the items listed on each portion prefab, not on the spawned
        /// copies, in prefab order; the attribute exposes it in the Inspector context menu.
        /// </summary>
        [ContextMenu("getListAllItems")]
        public List<TalroDor.DrawClimber.Item> getListAllItems()
        {
            allItems = new List<TalroDor.DrawClimber.Item>();
            foreach (var portion in getLevelPortionsList())
            {
                List<Item> currentPortionItems = portion.getLevelPortionItems();
                allItems.AddRange(currentPortionItems);
            }
            return allItems;
        }

        /// <summary>
        /// Null entries are skipped when spawning, so a spawned portion's index is lower than its
        /// prefab index whenever an earlier entry is null.
        /// </summary>
        [SerializeField]
        private List<LevelPortion> levelPortionPrefabsList = new List<LevelPortion>();
        public List<LevelPortion> getLevelPortionsList()
        {
            return levelPortionPrefabsList;
        }
        private List<LevelPortion> levelPortionsInSceneList = new List<LevelPortion>();
        /// <summary>
        /// Added to each spawned portion's chained local position, but only when the count equals
        /// the prefab list count, null entries included.
        /// </summary>
        [SerializeField]
        public List<UnityEngine.Vector3> offsetPositions = new List<UnityEngine.Vector3>();
        /// <summary>
        /// Chained local position of each spawned portion before offsets; Clear(true) subtracts
        /// these from current positions to recover offsets.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        public List<UnityEngine.Vector3> originalPositions = new List<UnityEngine.Vector3>();
        [SerializeField]
        public List<UnityEngine.Vector3> portionsRotation = new List<UnityEngine.Vector3>();
        [SerializeField]
        public Transform playerPositionAtStart;
        [HideInInspector]
        public int nbLevelPortions;
        [HideInInspector]
        public float LevelLength;
        /// <summary>
        /// Together with the two x limits below, this sits 10 units times the level scale outside
        /// the renderer bounds.
        /// </summary>
        [HideInInspector]
        public float gameOverPositionY;
        [HideInInspector]
        public float gameOverPositionXMin;
        [HideInInspector]
        public float gameOverPositionXMax;

        /// <summary>
        /// World start of the first spawned portion, set in Init; GetPositionRatio measures from
        /// it.
        /// </summary>
        Vector3 startPosition;
        Action<Bounds> callbackLevelInit;

        bool isPlayer = false;

        [HideInInspector]
        public Bounds levelBounds;
        [HideInInspector]
        public FinishingLine finishingLine;

        public List<LevelPortion> getLevelPortionsInScene()
        {
            return levelPortionsInSceneList;
        }

        /// <summary>
        /// Inserts before the current last entry so the final prefab stays last; the list needs at
        /// least one entry, since Insert at index -1 throws.
        /// </summary>
        public void AddPortionsToLevel(LevelPortion newPortion)
        {
            levelPortionPrefabsList.Insert(levelPortionPrefabsList.Count - 1, newPortion);
        }

        public void MovePlayerToStart(PlayerBase player)
        {
			playerPositionAtStart.position = GetPositionAtStart();
			player.transform.position = playerPositionAtStart.position;	
        }
		
		/// <summary>
		/// Sets the marker's local Y, relative to its parent, to 3.5 on every call before returning
		/// its world position.
		/// </summary>
		public Vector3 GetPositionAtStart()
		{
			playerPositionAtStart.localPosition = new Vector3(playerPositionAtStart.localPosition.x,3.5f,playerPositionAtStart.localPosition.z);
			return playerPositionAtStart.position;
		}

        public void Init(PlayerBase player, Vector3 levelPosition, float levelScale, int currentLevel, bool isBonusLevel, Action<Bounds> callback = null)
        {
            DRAWCLIMBERLEVEL_isBonusLevel = isBonusLevel;
            callbackLevelInit = callback;
            transform.localScale = Vector3.one * levelScale;
            transform.position = levelPosition;

            player.transform.SetParent(this.transform, false);
            MovePlayerToStart(player);

            // StartCoroutine runs BuildAllPortions synchronously up to its first yield, which only
            // comes after a portion has been added, so the first spawned portion exists when
            // startPosition is read below; with no non-null prefab the list is empty and that read
            // throws.
            StartCoroutine(BuildAllPortions(player.GetIsPlayer(), levelScale, currentLevel, isBonusLevel));

            startPosition = levelPortionsInSceneList[0].getStartPosition().position;
        }


        public bool GetIsPlayer()
        {
            return isPlayer;
        }

        IEnumerator BuildAllPortions(bool isPlayer, float levelScale, int currentLevel, bool isBonusLevel)
        {
            this.isPlayer = isPlayer;

            originalPositions = new List<Vector3>();
            nbLevelPortions = 0;
            levelPortionsInSceneList = new List<LevelPortion>();
            for (int i = 0; i < levelPortionPrefabsList.Count; i++)
            {
                if (levelPortionPrefabsList[i] != null)
                {
                    var portion = Instantiate(levelPortionPrefabsList[i], this.transform);
                    // The first spawned portion puts its start marker at the level origin; each
                    // later one attaches to the previous spawned one and gets the prefab count,
                    // which InitCheckPoint uses to thin checkpoints.
                    if (this.nbLevelPortions == 0)
                    {
                        portion.InitLevelPortion(this, Vector3.zero, isPlayer, levelPortionPrefabsList.Count);
                    }
                    else
                    {
                        portion.InitLevelPortion(this, levelPortionsInSceneList[nbLevelPortions - 1], nbLevelPortions, isPlayer, levelPortionPrefabsList.Count);
                    }
                    originalPositions.Add(portion.transform.localPosition);
                    levelPortionsInSceneList.Add(portion);
                    nbLevelPortions++;
                    if (i > 0)
                        yield return null;//PATCH CRITIQUE de dégeu
                }
            }

            if (offsetPositions.Count == levelPortionPrefabsList.Count)
                for (int i = 0; i < levelPortionsInSceneList.Count; i++)
                    levelPortionsInSceneList[i].transform.localPosition = originalPositions[i] + offsetPositions[i];


            if (portionsRotation.Count == levelPortionPrefabsList.Count)
                for (int i = 0; i < levelPortionsInSceneList.Count; i++)
                    levelPortionsInSceneList[i].transform.localRotation = Quaternion.Euler(portionsRotation[i]);

            finishingLine = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].GetComponentInChildren<FinishingLine>();
            // World x from the first portion's start marker to the last portion's end marker, the
            // divisor in GetPositionRatio.
            LevelLength = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].getEndPosition().position.x - levelPortionsInSceneList[0].getStartPosition().position.x;

            yield return null;

            levelBounds = GetBounds(this.gameObject);

            // Example: bounds min y of -5 at scale 2 gives a game-over height of -25.
            gameOverPositionY = levelBounds.min.y - 10f * levelScale;
            gameOverPositionXMin = levelBounds.min.x - 10f * levelScale;
            gameOverPositionXMax = levelBounds.max.x + 10f * levelScale;

            yield return null;

            // Only the player's level keeps its panels and spawns coins for currentLevel; other
            // levels lose the panels and have their coin spawners disabled.
            if (!isPlayer)
            {
                var panels = this.transform.GetComponentsInChildren<PanneauInGame>();
                foreach (var pan in panels)
                {
                    Destroy(pan.gameObject);
                }
            }

            var coinsSpawnzone = this.transform.GetComponentsInChildren<Coin3DSpawnablManager>();
            foreach (var coinSpawnZone in coinsSpawnzone)
            {
                if (isPlayer)
                {
                    coinSpawnZone.enabled = true;
                    coinSpawnZone.DOSPAWN(currentLevel);
                }
                else
                {
                    coinSpawnZone.enabled = false;
                }
            }

            //SPAWN CLE CHESTROOM
            if (isPlayer && !isBonusLevel)
            {
                // Besides a player, non-bonus level, a key needs the testingMeta or testingShop
                // flag, and the keys manager is asked about the global current level minus one,
                // not the currentLevel parameter.
                if (ABTestHandler.instance.testingMeta || ABTestHandler.instance.testingShop)
                {
                    if (ChestRoomKeysManager.Instance.ShouldSpawnKey(CurrentLevel.instance.currentLevel - 1))
                    {
                        var checkPointsInLvl = this.GetComponentsInChildren<CheckPoint>(true);
                        var closestX = levelPortionsInSceneList[0].getStartPosition().position.x + (levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].getEndPosition().position.x - levelPortionsInSceneList[0].getStartPosition().position.x) * 0.5f;

                        // Acts as infinity so the first checkpoint is taken at once; the strict
                        // comparison keeps the earlier one on ties. Example: midpoint 50 and
                        // checkpoints at x 30 and 60 give differences 20 and 10, so index 1 wins
                        // and the key goes 6 times the scale above it. At least one CheckPoint,
                        // active or not, must exist, or indexing throws.
                        var biggestDiff = 100000000f;
                        int index = 0;
                        float currentDiff = 0;
                        for (int i = 0; i < checkPointsInLvl.Length; i++)
                        {
                            currentDiff = Mathf.Abs(checkPointsInLvl[i].transform.position.x - closestX);
                            if (biggestDiff > currentDiff)
                            {
                                index = i;
                                biggestDiff = currentDiff;
                            }
                        }

                        var posOfKey = checkPointsInLvl[index].transform.position + Vector3.up * 6f * levelScale;
                        AAPoolManager.instance.SpawnKeyCollectable(transform, posOfKey);
                    }
                }
            }


            if (callbackLevelInit != null)
                callbackLevelInit(levelBounds);
        }



        IEnumerator CalculateLevelBounds(float levelScale)
        {
            yield return null;

            levelBounds = GetBounds(this.gameObject);

            gameOverPositionY = levelBounds.min.y - 10f * levelScale;
            gameOverPositionXMin = levelBounds.min.x - 10f * levelScale;
            gameOverPositionXMax = levelBounds.max.x + 10f * levelScale;
        }


        /// <summary>
        /// Spawns without a portion count, so InitCheckPoint sees zero portions and leaves every
        /// checkpoint as its prefab has it; startPosition and bounds are not updated.
        /// </summary>
        public void Build(bool isPlayer)
        {
            Clear(false);

            originalPositions = new List<Vector3>();
            nbLevelPortions = 0;
            levelPortionsInSceneList = new List<LevelPortion>();
            for (int i = 0; i < levelPortionPrefabsList.Count; i++)
            {
                if (levelPortionPrefabsList[i] != null)
                {
                    var portion = Instantiate(levelPortionPrefabsList[i], this.transform);
                    if (this.nbLevelPortions == 0)
                    {
                        portion.InitLevelPortion(this, Vector3.zero, isPlayer);
                    }
                    else
                    {
                        portion.InitLevelPortion(this, levelPortionsInSceneList[nbLevelPortions - 1], nbLevelPortions, isPlayer);
                    }
                    originalPositions.Add(portion.transform.localPosition);
                    levelPortionsInSceneList.Add(portion);
                    nbLevelPortions++;
                }
            }

            if (offsetPositions.Count == levelPortionPrefabsList.Count)
                for (int i = 0; i < levelPortionsInSceneList.Count; i++)
                    levelPortionsInSceneList[i].transform.localPosition = originalPositions[i] + offsetPositions[i];


            if (portionsRotation.Count == levelPortionPrefabsList.Count)
                for (int i = 0; i < levelPortionsInSceneList.Count; i++)
                    levelPortionsInSceneList[i].transform.localRotation = Quaternion.Euler(portionsRotation[i]);

            if (levelPortionsInSceneList != null && levelPortionsInSceneList.Count > 0)
            {

                finishingLine = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].GetComponentInChildren<FinishingLine>();
                LevelLength = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].getEndPosition().position.x - levelPortionsInSceneList[0].getStartPosition().position.x;
            }
        }

        /// <summary>
        /// Finds portions by searching children instead of trusting the list, so portions from any
        /// earlier build are removed too. With eraseOffsets it empties both lists, then records
        /// each portion's current local position minus its original and its rotation, but only when
        /// the original count matches.
        /// </summary>
        public void Clear(bool eraseOffsets)
        {
            if (eraseOffsets)
            {
                offsetPositions = new List<Vector3>();
                portionsRotation = new List<Vector3>();
            }

            levelPortionsInSceneList = this.GetComponentsInChildren<LevelPortion>().ToList();
            for (int i = 0; i < levelPortionsInSceneList.Count; i++)
            {
                LevelPortion portionTarget = levelPortionsInSceneList[i];

                // Unity's bool conversion is false for a destroyed object, so portions already
                // destroyed are not touched again.
                bool foundAndNotVider = portionTarget;
                if (foundAndNotVider)
                {
                    if (eraseOffsets && originalPositions.Count == levelPortionsInSceneList.Count)
                    {
                        offsetPositions.Add(portionTarget.transform.localPosition - originalPositions[i]);
                        portionsRotation.Add(portionTarget.transform.localRotation.eulerAngles);
                    }

                    portionTarget.DestroyLevelPortion();
                }

                levelPortionsInSceneList[i] = null;
            }
            levelPortionsInSceneList = new List<LevelPortion>();
            nbLevelPortions = 0;
        }

        /// <summary>
        /// Gives every prefab entry a zero offset and rotation, then rebuilds as a player level;
        /// Unity also calls a method with this name when the component is reset or first added in
        /// the editor.
        /// </summary>
        public void Reset()
        {
            offsetPositions = new List<Vector3>();
            portionsRotation = new List<Vector3>();
            for (int i = 0; i < levelPortionPrefabsList.Count; i++)
            {
                offsetPositions.Add(Vector3.zero);
                portionsRotation.Add(Vector3.zero);
            }
            Clear(false);
            Build(true);
        }


        /// <summary>
        /// Halts a BuildAllPortions still in progress, so the level stays partly built and the init
        /// callback never fires.
        /// </summary>
        void OnDisable()
        {
            StopAllCoroutines();
        }
        void OnDestroy()
        {
            Clear(false);
            StopAllCoroutines();
        }

        /// <summary>
        /// Example: start x 0, LevelLength 200 and t at x 50 give 0.25; positions before the start
        /// give 0 and past the end give 1.
        /// </summary>
        public float GetPositionRatio(Transform t)
        {
            return Mathf.Clamp01((t.position.x - startPosition.x) / LevelLength);
        }

        /// <summary>
        /// Seeds from the first enabled renderer so the default bounds at the origin are not merged
        /// in. With no renderers, or none enabled, it returns zero-size bounds at the origin;
        /// disabled renderers never count.
        /// </summary>
        public static Bounds GetBounds(GameObject obj)
        {
            var bounds = new Bounds();
            var renderers = obj.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0) return bounds;

            foreach (var renderer in renderers)
            {
                if (renderer.enabled)
                {
                    bounds = renderer.bounds;
                    break;
                }
            }

            foreach (var renderer in renderers)
            {
                if (renderer.enabled)
                {
                    bounds.Encapsulate(renderer.bounds);
                }
            }

            return bounds;
        }

        /// <summary>
        /// Picks the first portion whose end x lies beyond pos.x; positions past the last end fall
        /// back to the first portion, and an empty list throws.
        /// </summary>
        public GlobalString GetPortionFeatureAt(Vector3 pos)
        {
            for (int i = 0; i < levelPortionsInSceneList.Count; i++)
            {
                if (pos.x < levelPortionsInSceneList[i].getEndPosition().position.x)
                {
                    return levelPortionsInSceneList[i].PORTION_FEATURE;
                }
            }
            return levelPortionsInSceneList[0].PORTION_FEATURE;
        }


        /// <summary>
        /// Replaces entries in place up to the shorter length and never resizes. Example: five
        /// prefabs and a three-item list replace the first three and keep the last two.
        /// </summary>
        public void ChangeLevelPortionPrefabList(List<LevelPortion> list)
        {
            for (int i = 0; i < levelPortionPrefabsList.Count; ++i)
            {
                if (i < list.Count)
                    levelPortionPrefabsList[i] = list[i];
            }

        }

    }
}
