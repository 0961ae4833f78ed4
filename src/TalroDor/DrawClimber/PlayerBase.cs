/*
 * Runs a physics climber whose drawn line becomes a pair of arms that spin on a hinge joint to
 * push the body along. Init places the body, picks its skin and stores the start checkpoint.
 * CreateNewArms turns a drawn spline into an Arm hinged to the body, copies it to a left spline
 * and starts UpdateArm. UpdateArm then starts ShowMeshRenderers and ShowMeshColliders, which
 * reveal the arm segment by segment. DoUpdate adds velocity, clamps it, drives the hinge motor,
 * breaks arm parts when the climber stalls and respawns it out of bounds. Boost and TweenVelocity
 * feed per-call velocity values that DoUpdate uses up and then resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber.Upgrade;
using TalroDor;
using TalroDor.Internal;
using TalroDor.Internal.Spline;

namespace TalroDor.DrawClimber
{
    public class PlayerBase : AAMonoBehaviour
    {
        float timeWaitForCallDestroyerFollowPlayer;
        [SerializeField] private Internal.SOEvent.AAGameEventVector3 onReachedCheckpoint = null;

        [SerializeField] private ArmUpgradePack armStrengthUpgradePack;

        [SerializeField] public Spline splinePrefab;
        [SerializeField] private Internal.SOEvent.AAGameEventPlayerBase OnHandsCreated = null;
        public bool raceIsStarted;
        [NonSerialized] protected bool isArmCreated = false;
        public bool hasEnteredFinishingLine = false;
        public bool finishedFirst = false;
        /// <summary>
        /// Read from ABTestHandler in Awake, Start and StartPlayer. It decides which of the two
        /// motor formulas DoUpdate uses.
        /// </summary>
        bool MASS_V1_FORMULA = false;
        [SerializeField] private protected GlobalBool addHands = null;
        [SerializeField] private protected GlobalListFloat minMaxRotVelocity = null;
        [SerializeField] private protected GlobalListFloat minMaxRotForce = null;
        [SerializeField] private protected GlobalFloat armLerpRotation = null;
        [SerializeField] private protected GlobalInt speedUpArmDisplay = null;
        [SerializeField] private protected GlobalFloat upgrade_armsStrenghtValue = null;
        [SerializeField] private protected GlobalFloat upgrade_speedValue = null;
        [SerializeField] private protected PlayerDrawings playerDrawings = null;
        [SerializeField] private protected GlobalPlayerPrefsInt totalLoseCount = null;
        [SerializeField] private protected GlobalFloat waitBeforArmBreaks = null;
        [SerializeField] private protected GlobalVector3 lastCheckPoint = null;
        [SerializeField] private protected GlobalVector3 velocityLimits = null;
        [SerializeField] private protected GlobalBool lastGameLose = null;
        [SerializeField] private protected GameObject handPrefab = null;
        [SerializeField] private protected Arm armPrefab = null;
        private GameObject newHandPrefab = null;

        [SerializeField] internal protected Rigidbody rigidBody = null;
        [SerializeField] internal protected Transform playerBody = null;
        [SerializeField] private protected Transform armParent = null;
        [SerializeField] private protected Arm arm = null;
        [SerializeField] internal protected Collider emptyCollider = null;



        float armBreakTimer;
        float waitForArmToBreak;
        float maxDrawingLineLength;
        /// <summary>
        /// Set in Init. It supplies the start position and the game-over bounds, and OnDestroy
        /// clears it.
        /// </summary>
        [NonSerialized] protected Level level = null;
        bool isActive = false;
        bool isPlayer = false;
        public LayerMask layerMaskForGround;
        float speedRatio;
        public LayerMask sphereCastLayerMask;
        private protected float sphereCastRadius;
        private protected RaycastHit hit;

        /// <summary>
        /// Working copy of the hinge motor. JointMotor is a struct, so each change has to be
        /// written back to arm.hingeJoint.motor before it takes effect.
        /// </summary>
        JointMotor jointMotor = new JointMotor();
        Tweener targetVelocityTweener;
        Tweener targetForceTweener;
        Vector3 veloArmSaved;
        Vector3 angularVeloArmSaved;
        Vector3 veloBodySaved;
        Vector3 angulerVeloBodySaved;
        float forceSaved;
        float targetVelocitySaved;
        float timeLastSavedVelo = 0f;
        /// <summary>
        /// Copy of the last arm's length ratio (0..1) from GetSpeedRatio, exposed through
        /// GetArmLengthRatio.
        /// </summary>
        private float armLengthRatio = 0f;
        /// <summary>
        /// Reset to 1 at the end of every DoUpdate. Boost multiplies it on each tween update, so it
        /// only holds a boost for the DoUpdate call that follows.
        /// </summary>
        public float speedRatioMultiplier = 1.0f;

        /// <summary>
        /// Kept so DestroyArm and CreateNewArms can stop a running reveal before they rebuild or
        /// remove the arm.
        /// </summary>
        Coroutine updateArmCoroutine, showRendrersCoroutine, showCollidersCoroutine;
        private Transform rightArmTransform;
        private float armSpeedRatio;
        [NonSerialized] protected float dist;
        private float maxDist;
        float speedLimit = 4f;
        bool firstTimeCheckpointEvent = true;
        /// <summary>
        /// True while the arm is being revealed. DoUpdate halves the velocity limits while it is
        /// set, and ShowMeshColliders or an early abort clears it.
        /// </summary>
        bool isArmGrowing = false;

        /// <summary>
        /// Start as empty arrays so the reveal loops and hand code run zero times until UpdateArm
        /// fills them.
        /// </summary>
        MeshRenderer[] meshRenderersRight = new MeshRenderer[0], meshRenderersLeft = new MeshRenderer[0];
        GameObject rightHand, leftHand;

        float limitedXVelocity = 20f;
        /// <summary>
        /// lastArmRotation and lastPlayerPos hold the previous DoUpdate's arm angle and body
        /// position for the stall check.
        /// </summary>
        float lastArmRotation;
        float currentArmRotation;

        Vector3 lastPlayerPos;
        float currentPlayerPos;
        float limitedYVelocity;
        /// <summary>
        /// Accumulators that ChangeVelocityLimits and ChangeVelocity add into. DoUpdate applies
        /// them once and then zeroes them.
        /// </summary>
        Vector3 addedVelocityLimits = Vector3.zero;
        Vector3 addedVelocity = Vector3.zero;
        Vector3 newLimits;

        public Tween velocityTween;
        public Tween velocityLimitsTween;
        public Vector3 velocityToReach;

        Tweener boostTweener;

        /// <summary>
        /// Current boost values. The tweens started in Boost animate them, and the Boost update
        /// callback pushes them into the accumulators.
        /// </summary>
        Vector3 boostVelocity;
        Vector3 boostLimits;
        float boostSpeedMultiplier;

        Vector3 newVelocity;

        /// <summary>
        /// Set when the body or hands come from a skin that is larger than default: a SkinScale
        /// above 1.1, no SkinScale at all, or a shoe prefab.
        /// </summary>
        [NonSerialized] public bool usingBigSkin = false;
        public bool isRightShoeActive = false;
        public bool isLeftShoeActive = false;

        public virtual void ChangeArmsStrengthSkin()
        {
            armStrengthUpgradePack.GetCurrent();
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public virtual void ForceDrawArmsForUPgradeArmsStrength()
        {
        }

        /// <summary>
        /// Keeps the body kinematic so it cannot fall before the race starts and the first arm is
        /// drawn.
        /// </summary>
        public virtual void Awake()
        {
            raceIsStarted = false;
            rigidBody.isKinematic = true;
            isArmCreated = false;
            MASS_V1_FORMULA = (ABTestHandler.instance).MASS_V1_FORMULA;
        }

        void Start()
        {
            MASS_V1_FORMULA = (ABTestHandler.instance).MASS_V1_FORMULA;
        }

        /// <summary>
        /// Physics starts here only if an arm already exists. Otherwise CreateNewArms calls
        /// StartPlayer when the first arm is drawn after the race has started.
        /// </summary>
        public virtual void OnRaceStarted()
        {
            raceIsStarted = true;

            if (isArmCreated)
                StartPlayer();
        }

        public void SetIsPlayer(bool _isPlayer) { isPlayer = _isPlayer; }
        public bool GetIsPlayer() { return isPlayer; }

        /// <summary>
        /// Builds the skin first so playerBody exists before anything else uses it.
        /// maxDrawingLineLength is the XY diagonal of the drawing plane's bounds; for a 6 by 8
        /// plane it is 10. The body then hovers in an endless yoyo of +1 unit every 0.5 s until
        /// StartPlayer kills the tween. The skin handler is removed before it is added so that a
        /// second Init does not subscribe it twice.
        /// </summary>
        public virtual void Init(Level level, DrawingManager drawingManager, GameObject bodyPrefab = null, GameObject shoePrefab = null)
        {
            DOUpdateSkin(bodyPrefab, shoePrefab);


            this.level = level;
            maxDrawingLineLength = Mathf.Sqrt(drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.x * drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.x + drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.y * drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.y);

            transform.DOLocalMoveY(1f, .5f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

            isActive = true;
            if (isPlayer)
                speedLimit = 4f;
            else
                speedLimit = 2f;

            // Scales with the level; a level with lossyScale.x of 0.5 gives a radius of 3.
            sphereCastRadius = 6f * level.transform.lossyScale.x;


            // Stores the start checkpoint without raising onReachedCheckpoint.
            UpdateLastCheckPoint(level.GetPositionAtStart(), true);

            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                if (SkinManager.Instance != null)
                {
                    SkinManager.Instance.OnSkinSelected -= UpdateSkin;
                    SkinManager.Instance.OnSkinSelected += UpdateSkin;
                }
            }
        }

        /// <summary>
        /// For the start position, the point is stored as given and no event fires. For a later
        /// checkpoint, the event carries the previous checkpoint (read before it is overwritten),
        /// and the new point is stored one sphereCastRadius above pos so a respawn lands clear of
        /// the ground.
        /// </summary>
        public void UpdateLastCheckPoint(Vector3 pos, bool isStartPos = false)
        {
            if (isStartPos)
            {
                lastCheckPoint.Set(pos);
                return;
            }

            timeWaitForCallDestroyerFollowPlayer = 0;
            onReachedCheckpoint.Raise(lastCheckPoint.value);
            firstTimeCheckpointEvent = false;

            lastCheckPoint.Set(pos + Vector3.up * sphereCastRadius);
        }



        /// <summary>
        /// Kills the hover tween. The body becomes dynamic only once raceIsStarted is true, so
        /// calling this before the race keeps it frozen.
        /// </summary>
        public virtual void StartPlayer()
        {
            MASS_V1_FORMULA = (ABTestHandler.instance).MASS_V1_FORMULA;
            transform.DOKill();
            rigidBody.isKinematic = !raceIsStarted;
        }

        /// <summary>
        /// Stops the climber immediately. Velocity is clamped to a tenth of the limits and then
        /// zeroed, and the motor's target velocity drops to 0 while its force is left unchanged.
        /// The body stays non-kinematic.
        /// </summary>
        public void ForceStopPlayer()
        {
            isActive = false;
            transform.DOKill();
            boostTweener?.Kill();
            targetVelocityTweener?.Kill();
            targetForceTweener?.Kill();

            if (isArmCreated)
            {
                // Checks isArmCreated before touching arm.rigidBody, because arm can be null
                // between rebuilds.
                LimitVelocity(arm.rigidBody, velocityLimits.Get() / 10f);
                arm.rigidBody.velocity = Vector3.zero;
            }
            LimitVelocity(rigidBody, velocityLimits.Get() / 10f);
            rigidBody.velocity = Vector3.zero;

            if (arm)
            {
                jointMotor = arm.hingeJoint.motor;
                jointMotor.targetVelocity = 0f;
                arm.hingeJoint.motor = jointMotor;
            }
        }

        public void DisablePhysic()
        {
            rigidBody.isKinematic = true;

            if (arm != null)
                arm.rigidBody.isKinematic = true;
        }

        /// <summary>
        /// A "win" under the Chest, Jump or Podium endings returns at once and leaves the climber
        /// running. "lose" and "win" clamp velocity and wind the motor down to zero over 4 seconds.
        /// Any other reason, including the default empty string, cuts the motor at once. In every
        /// path that continues, isActive becomes false, so DoUpdate and CreateNewArms stop acting.
        /// </summary>
        public virtual void StopPlayer(string why = "")
        {
            EndGameType endGameType = EndGameSelector.GetCurrentEnding();

            if (why == "win")
            {
                if (endGameType == EndGameType.Chest || endGameType == EndGameType.Jump || endGameType == EndGameType.Podium)
                    return;
            }

            isActive = false;
            transform.DOKill();
            boostTweener?.Kill();
            targetVelocityTweener?.Kill();
            targetForceTweener?.Kill();

            if (why == "lose" || why == "win")
            {
                if (isArmCreated)
                {
                    LimitVelocity(arm.rigidBody, velocityLimits.Get());
                }
                LimitVelocity(rigidBody, velocityLimits.Get());

                if (arm)
                {
                    jointMotor = arm.hingeJoint.motor;
                    // The tween only changes the local jointMotor copy. The OnUpdate callback on
                    // the force tween writes that copy back to the hinge every frame.
                    targetVelocityTweener = DOTween.To(() => jointMotor.targetVelocity, x => jointMotor.targetVelocity = x, 0, 4f);
                    targetForceTweener = DOTween.To(() => jointMotor.force, x => jointMotor.force = x, 0, 4f).OnUpdate(delegate ()
                    {
                        if (arm != null)
                        {
                            arm.hingeJoint.useMotor = true;
                            arm.hingeJoint.motor = jointMotor;
                        }
                    });
                }
            }
            else
            {
                if (arm)
                {
                    jointMotor = arm.hingeJoint.motor;
                    jointMotor.targetVelocity = 0f;
                    jointMotor.force = 0f;
                    arm.hingeJoint.motor = jointMotor;
                }
            }
        }

        /// <summary>
        /// Returns while the body is kinematic, which covers the time before the race and the time
        /// after an earlier respawn until a new arm is drawn. It discards the drawing and the arm,
        /// freezes the body and moves it to the checkpoint, then restarts the hover. The body stays
        /// kinematic until CreateNewArms calls StartPlayer.
        /// </summary>
        public virtual void RespawnPlayer()
        {
            if (rigidBody.isKinematic)
                return;

            GameManager.instance.lineDrawingExtrusion.DiscardDrawing();
            StopPlayer();
            DestroyArm();



            rigidBody.isKinematic = true;

            Vector3 startingPosition = level.GetPositionAtStart();
            Vector3 destinationCheckPoint = startingPosition;


            // The fallback search below runs only when no checkpoint asset is assigned.
            if (lastCheckPoint != null)
            {
                destinationCheckPoint = lastCheckPoint.Get();
            }
            else
            {
                // Casts from high above, never starting left of the level start. The x is moved 5
                // units left before each cast, so the climber's own x is never tested.
                Vector3 searchPos = new Vector3(transform.position.x, 10000, transform.position.z);

                if (searchPos.x < startingPosition.x)
                    searchPos.x = startingPosition.x;


                bool keepSearching = true;
                while (keepSearching)
                {
                    searchPos.x -= 5;

                    // Example: with a start x of 0 and a current x of 12, casts are made at 7 and
                    // 2. At -3 the search passes the start and falls back to the start position.
                    if (searchPos.x < startingPosition.x)
                    {
                        //default value no better was calculated
                        destinationCheckPoint = startingPosition;
                        keepSearching = false;
                        break;
                    }

                    if (Physics.SphereCast(searchPos, sphereCastRadius, Vector3.down, out hit, Mathf.Infinity, sphereCastLayerMask.value))
                    {
                        // Lifted by the radius, the same offset UpdateLastCheckPoint applies.
                        destinationCheckPoint = hit.point + (Vector3.up * sphereCastRadius);
                        keepSearching = false;
                        break;
                    }
                    else
                    {
                        keepSearching = true;
                    }
                }
            }


            transform.position = destinationCheckPoint;
            transform.DOKill();
            // Unlike Init, this tween targets an absolute localY + 1 after a 0.1 s delay.
            transform.DOLocalMoveY(transform.localPosition.y + 1f, .5f).SetDelay(0.1f).SetRelative(false).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            isActive = true;
        }

        /// <summary>
        /// Ignores its arguments and stops with the default reason, which cuts the motor at once.
        /// </summary>
        public virtual void StopPlayer(int currentLevel, bool perfect, int score)
        {
            StopPlayer();
        }

        /// <summary>
        /// Removes the skin handler under the same A/B condition Init used to add it.
        /// </summary>
        public virtual void OnDestroy()
        {
            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                if (SkinManager.Instance != null)
                    SkinManager.Instance.OnSkinSelected -= UpdateSkin;
            }



            StopPlayer();
            DestroyArm();
            level = null;
            StopAllCoroutines();
        }

        /// <summary>
        /// Stopping coroutines here also halts any arm reveal that is in progress. isArmGrowing is
        /// left as it was.
        /// </summary>
        public virtual void OnDisable()
        {
            StopAllCoroutines();
        }

        public void OnMainSceneWillBeReloaded()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Captures the body velocities, plus the arm velocities when an arm exists, before the arm
        /// is rebuilt. UpdateArm's call to ApplySavedVelocities restores them so a redraw does not
        /// kill momentum.
        /// </summary>
        void SaveVelocities()
        {
            veloBodySaved = rigidBody.velocity;
            angulerVeloBodySaved = rigidBody.angularVelocity;
            if (isArmCreated)
            {
                veloArmSaved = arm.rigidBody.velocity;
                angularVeloArmSaved = arm.rigidBody.angularVelocity;
                jointMotor = arm.hingeJoint.motor;
                forceSaved =  0f * jointMotor.force;
                targetVelocitySaved = 0f * jointMotor.targetVelocity;
            }

            timeLastSavedVelo = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Runs at the end of UpdateArm, once the new arm's meshes are set up. It writes the
        /// captured velocities back onto the body and the new arm.
        /// </summary>
        void ApplySavedVelocities()
        {
            timeLastSavedVelo = Time.realtimeSinceStartup - timeLastSavedVelo;
            timeLastSavedVelo *= 0.3f;
            float ratioRestant = 1 - timeLastSavedVelo;
            ratioRestant = 1;
            rigidBody.velocity = ratioRestant * veloBodySaved;
            rigidBody.angularVelocity = ratioRestant * angulerVeloBodySaved;
            if (isArmCreated)
            {
                arm.rigidBody.velocity = ratioRestant * veloArmSaved;
                arm.rigidBody.angularVelocity = ratioRestant * angularVeloArmSaved;
                jointMotor = arm.hingeJoint.motor;
                jointMotor.force = 0f * ratioRestant * forceSaved;
                jointMotor.targetVelocity = ratioRestant * targetVelocitySaved;
                arm.hingeJoint.motor = jointMotor;
            }
        }

        public float GetArmLengthRatio()
        {
            return armLengthRatio;
        }

        public float GetSpeedUpgradeValue()
        {
            return upgrade_speedValue.Get();
        }

        /// <summary>
        /// Ignored while inactive, that is after a stop or before Init. Any arm in place is torn
        /// down and replaced, its velocity saved first. The new arm is hinged to the body and
        /// UpdateArm is started to reveal it.
        /// </summary>
        public virtual void CreateNewArms(Spline rightSpline)
        {
            if (!isActive)
                return;

            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                // Old hands are destroyed up front. UpdateArm builds fresh ones from
                // newHandPrefab.
                if (addHands.Get())
                {
                    if (leftHand != null)
                        Destroy(leftHand.gameObject);
                    if (rightHand != null)
                        Destroy(rightHand.gameObject);

                    leftHand = null;
                    rightHand = null;
                    isRightShoeActive = false;
                    isLeftShoeActive = false;
                }
            }

            rightArmTransform = rightSpline.transform;


            // A respawn leaves the body kinematic, so drawing after a respawn during the race
            // restarts physics here.
            if (rigidBody.isKinematic && raceIsStarted)
                StartPlayer();

            armSpeedRatio = GetSpeedRatio(rightSpline, maxDrawingLineLength);
            armLengthRatio = armSpeedRatio;

            speedRatio = 1;

            // Depends only on the speed upgrade, not on the arm length. An upgrade of 0.4 gives 1
            // + 0.3 = 1.3.
            speedRatio *= (1 + (upgrade_speedValue.Get() * 0.75f));

            if ((ABTestHandler.instance).BOOST_AFTER_DRAW)
            {
                //also adding "speed boost" after thee player draw an arm

                if (armSpeedRatio > 0.1f)
                {
                    if (boostTweener == null)
                    {
                        List<Vector3> boostPack = new List<Vector3>();

                        float strengthBoostMultiplier = 0.35f;
                        float tweenNumber = 3.5f;

                        boostPack.Add(new Vector3(strengthBoostMultiplier, Mathf.Abs(strengthBoostMultiplier) * 0.1f, 0));
                        boostPack.Add(new Vector3(0, 0, 0));
                        boostPack.Add(new Vector3(0, strengthBoostMultiplier * 0.5f, strengthBoostMultiplier * 2.0f));
                        boostPack.Add(new Vector3(0, 0, 0));
                        boostPack.Add(new Vector3(Mathf.Clamp(tweenNumber, 1, 10), 1, 0.5f));

                        Boost(boostPack);
                    }
                }
            }

            Spline leftSpline;
            // Takes a pooled spline while playing and instantiates from the prefab otherwise. The
            // left spline copies the right one's mesh and transform so both arms have the same
            // shape.
            if (Application.isPlaying)
                leftSpline = AAPoolManager.instance.GetNewSpline(transform);
            else
                leftSpline = Instantiate(splinePrefab, transform);

            leftSpline.GetComponent<MeshAlongSplineV2>().CopySplineMesh(rightSpline.gameObject.GetComponent<MeshAlongSplineV2>(), false);

            Transform leftSplineTransform = leftSpline.transform;
            leftSplineTransform.position = rightArmTransform.position;
            leftSplineTransform.rotation = rightArmTransform.rotation;
            leftSplineTransform.localScale = rightArmTransform.localScale;

            if (isArmCreated)
            {
                SaveVelocities();
                DestroyArm();
            }
            else
            {
                // For a first arm there is nothing to carry over, so the saved arm velocities are
                // zeroed.
                SaveVelocities();
                veloArmSaved = Vector3.zero;
                angularVeloArmSaved = Vector3.zero;
            }
            arm = Instantiate(armPrefab, armParent);
            arm.transform.localPosition = Vector3.zero;
            arm.transform.localRotation = Quaternion.identity;
            arm.hingeJoint.connectedBody = rigidBody;
            isArmCreated = true;
            rightArmTransform.SetParent(arm.rightArmParent, false);
            leftSplineTransform.SetParent(arm.leftArmParent, false);
            // A longer arm weighs more. With a ratio of 0.25 the arm mass is 1 + 0.5 = 1.5 and the
            // body mass is 1 + sqrt(1.25), about 2.12. DoUpdate divides motor values by these
            // masses.
            arm.rigidBody.mass = 1 + Mathf.Pow(armSpeedRatio, 0.5f);
            rigidBody.mass = 1 + Mathf.Pow(1 + armSpeedRatio, 0.5f);

            waitForArmToBreak = waitBeforArmBreaks.Get();

            // DestroyArm may already have stopped and nulled it. This check covers the first-arm
            // path.
            if (updateArmCoroutine != null)
                StopCoroutine(updateArmCoroutine);

            updateArmCoroutine = StartCoroutine(UpdateArm(rightArmTransform, leftSplineTransform));
        }

        /// <summary>
        /// Finds the node farthest from the first node, comparing squared distances and taking a
        /// single square root. The distance is clamped to maxLength and returned as a ratio.
        /// Example: nodes at (0,0), (3,4) and (1,1) with maxLength 10 give 5 / 10 = 0.5.
        /// </summary>
        float GetSpeedRatio(Spline spline, float maxLength)
        {
            maxDist = -1;
            if (spline.nodes.Count > 1)
            {
                for (int i = 1; i < spline.nodes.Count; i++)
                {
                    dist = (spline.nodes[0].Position - spline.nodes[i].Position).sqrMagnitude;
                    if (dist > maxDist)
                    {
                        maxDist = dist;
                    }
                }
            }
            dist = Mathf.Clamp(Mathf.Sqrt(maxDist), 0, maxLength);
            return dist / maxLength;
        }

        public GameObject RightHand
        {
            get
            {
                return rightHand;
            }
            set
            {
                rightHand = value;
            }
        }
        public GameObject LeftHand
        {
            get
            {
                return leftHand;
            }
            set
            {
                leftHand = value;
            }
        }

        /// <summary>
        /// Abort path used by the coroutines when a segment lacks its MeshFilter, mesh or
        /// MeshCollider. It tears down the whole arm.
        /// </summary>
        void RestartEverythingSomethingWrong()
        {
            DestroyArm();
        }

        /// <summary>
        /// Returns false when there is no arm. Otherwise it returns whatever
        /// Arm.DestroyPartOfTheArm reports.
        /// </summary>
        public bool DestroyArmsAnimated()
        {
            if (arm != null)
                return arm.DestroyPartOfTheArm(0.05f);

            return false;
        }

        public int GetArmsLength()
        {
            if (arm == null)
                return 0;

            return arm.GetArmsLength();
        }

        /// <summary>
        /// Moves each hand up to the parent of its arm parent transform before Arm.HandsUp runs.
        /// </summary>
        public void HandsUp()
        {
            if (arm == null)
                return;

            if (leftHand != null)
                leftHand.transform.SetParent(arm.leftArmParent.parent);
            if (rightHand != null)
                rightHand.transform.SetParent(arm.rightArmParent.parent);

            arm.HandsUp();
        }

        /// <summary>
        /// Coroutines are stopped first so none of them touches a destroyed arm. The motor is
        /// zeroed and the hinge disconnected before Arm.DestroyArm. The renderer arrays are reset
        /// to empty, and the hands are destroyed after their tweens are killed. With no arm it only
        /// stops coroutines and clears isArmGrowing.
        /// </summary>
        public void DestroyArm()
        {
            if (updateArmCoroutine != null)
                StopCoroutine(updateArmCoroutine);
            if (showRendrersCoroutine != null)
                StopCoroutine(showRendrersCoroutine);
            if (showCollidersCoroutine != null)
                StopCoroutine(showCollidersCoroutine);

            updateArmCoroutine = null;
            showRendrersCoroutine = null;
            showCollidersCoroutine = null;
            isArmGrowing = false;

            if (isArmCreated)
            {
                if (arm)
                {
                    jointMotor = arm.hingeJoint.motor;
                    jointMotor.targetVelocity = 0f;
                    jointMotor.force = 0f;
                    arm.hingeJoint.motor = jointMotor;
                    arm.hingeJoint.connectedBody = null;
                    arm.DestroyArm();
                    arm = null;
                }
                isArmCreated = false;
                meshRenderersLeft = new MeshRenderer[0];
                meshRenderersRight = new MeshRenderer[0];

                if (leftHand != null)
                {
                    leftHand.transform.DOKill();
                    Destroy(leftHand.gameObject);
                }

                if (rightHand != null)
                {
                    rightHand.transform.DOKill();
                    Destroy(rightHand.gameObject);
                }

                leftHand = null;
                rightHand = null;
            }
        }

        /// <summary>
        /// Prepares both spline meshes for display. For each side it waits for renderers, rebuilds
        /// bounds, assigns the collider mesh and re-centres the arm parent. Then it places the
        /// hands, hides every segment, restores momentum and starts the reveal coroutines. If
        /// either side has no renderers after five extra frames, it stops without removing the arm.
        /// </summary>
        IEnumerator UpdateArm(Transform rightSplineTransform, Transform leftSplineTransform)
        {
            isArmGrowing = true;
            Vector3 pos = Vector3.zero;
            MeshFilter mf = null;
            int maxWait = 5;

            if (rightSplineTransform == null)
            {
                RestartEverythingSomethingWrong();
                yield break;
            }

            if (leftSplineTransform == null)
            {
                RestartEverythingSomethingWrong();
                yield break;
            }

            meshRenderersRight = rightSplineTransform.gameObject.GetComponentsInChildren<MeshRenderer>(true);
            int meshRenderersRightLength = meshRenderersRight.Length;

            while (meshRenderersRightLength == 0 && maxWait-- > 0)
            {
                yield return null;
                meshRenderersRight = rightSplineTransform.gameObject.GetComponentsInChildren<MeshRenderer>(true);
                meshRenderersRightLength = meshRenderersRight.Length;
            }

            if (meshRenderersRightLength == 0)
            {
                isArmGrowing = false;
                yield break;
            }

            // Exits as soon as either the center is non-zero or a MeshFilter is found, and always
            // yields at least one frame.
            while (pos == Vector3.zero && mf == null)
            {
                pos = meshRenderersRight[0].bounds.center;
                mf = meshRenderersRight[0].GetComponent<MeshFilter>();
                yield return null;
            }

            if (mf)
            {
                Mesh sharedMesh = mf.mesh;
                if (sharedMesh)
                {
                    sharedMesh.RecalculateBounds();
                    var mc = meshRenderersRight[0].GetComponentInChildren<MeshCollider>();

                    if (mc)
                    {
                        mc.sharedMesh = sharedMesh;
                        pos = meshRenderersRight[0].bounds.center;
                        arm.rightArmParent.localPosition = Vector3.zero;
                        // pos was measured before the reset. The parent moves by (reset position -
                        // pos), which brings that segment's center onto the reset position when
                        // the parent already sat at its local origin.
                        arm.rightArmParent.position = arm.rightArmParent.position + (arm.rightArmParent.position - pos);
                    }
                    else
                    {
                        RestartEverythingSomethingWrong();
                        yield break;
                    }
                }
                else
                {
                    RestartEverythingSomethingWrong();
                    yield break;
                }
            }
            else
            {
                RestartEverythingSomethingWrong();
                yield break;
            }

            maxWait = 5;
            meshRenderersLeft = leftSplineTransform.gameObject.GetComponentsInChildren<MeshRenderer>(true);
            int meshRenderersLeftLength = meshRenderersLeft.Length;

            while (meshRenderersLeftLength == 0 && maxWait-- > 0)
            {
                yield return null;
                meshRenderersLeft = leftSplineTransform.gameObject.GetComponentsInChildren<MeshRenderer>(true);
                meshRenderersLeftLength = meshRenderersLeft.Length;
            }

            if (meshRenderersLeftLength == 0)
            {
                isArmGrowing = false;
                yield break;
            }

            mf = meshRenderersLeft[0].GetComponent<MeshFilter>();
            if (mf)
            {
                Mesh sharedMesh = mf.mesh;
                if (sharedMesh)
                {
                    sharedMesh.RecalculateBounds();
                    var mc = meshRenderersLeft[0].GetComponentInChildren<MeshCollider>();

                    if (mc)
                    {
                        mc.sharedMesh = sharedMesh;
                        pos = meshRenderersLeft[0].bounds.center;
                        arm.leftArmParent.transform.localPosition = Vector3.zero;
                        arm.leftArmParent.transform.position = arm.leftArmParent.transform.position + (arm.leftArmParent.transform.position - pos);
                    }
                    else
                    {
                        RestartEverythingSomethingWrong();
                        yield break;
                    }
                }
                else
                {
                    RestartEverythingSomethingWrong();
                    yield break;
                }
            }
            else
            {
                RestartEverythingSomethingWrong();
                yield break;
            }

            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                if (addHands.Get() && newHandPrefab != null)
                {
                    rightHand = Instantiate(newHandPrefab);
                    // Both hands come from the same prefab, either the skin's shoe or the default
                    // hand. They are parented to the arm so they turn with it.
                    leftHand = Instantiate(newHandPrefab);
                    rightHand.transform.SetParent(arm.transform, false);
                    leftHand.transform.SetParent(arm.transform, false);
                    OnHandsCreated?.Raise(this);
                    isRightShoeActive = true;
                    isLeftShoeActive = true;

                    SkinScale skinScale = playerBody.GetComponent<SkinScale>();
                    if (skinScale)
                    {
                        rightHand.transform.localScale = Vector3.one * skinScale.scale;
                        leftHand.transform.localScale = Vector3.one * skinScale.scale;
                    }
                    else
                    {
                        rightHand.transform.localScale = Vector3.one * 1.75f;
                        leftHand.transform.localScale = Vector3.one * 1.75f;
                    }
                    float angle = 0f;
                    // Each hand points along its arm's last segment. For last two centers at (0,0)
                    // and (1,1) the angle is 45°, giving a z rotation of 135°. With a single
                    // segment the right side defaults to 0° and the left to 180°.
                    if (meshRenderersRight.Length > 1)
                        angle = Mathf.Atan2(meshRenderersRight[meshRenderersRight.Length - 1].bounds.center.y - meshRenderersRight[meshRenderersRight.Length - 2].bounds.center.y, meshRenderersRight[meshRenderersRight.Length - 1].bounds.center.x - meshRenderersRight[meshRenderersRight.Length - 2].bounds.center.x) * Mathf.Rad2Deg;
                    pos = meshRenderersRight[meshRenderersRight.Length - 1].bounds.center;
                    rightHand.transform.position = pos;
                    rightHand.transform.localRotation = Quaternion.Euler(0, 0, angle + 90);
                    angle = 180;
                    if (meshRenderersLeft.Length > 1)
                        angle = Mathf.Atan2(meshRenderersLeft[meshRenderersLeft.Length - 1].bounds.center.y - meshRenderersLeft[meshRenderersLeft.Length - 2].bounds.center.y, meshRenderersLeft[meshRenderersLeft.Length - 1].bounds.center.x - meshRenderersLeft[meshRenderersLeft.Length - 2].bounds.center.x) * Mathf.Rad2Deg;
                    pos = meshRenderersLeft[meshRenderersLeft.Length - 1].bounds.center;
                    leftHand.transform.position = pos;
                    leftHand.transform.localRotation = Quaternion.Euler(0, 0, angle + 90);

                    // Hands stay hidden until ShowMeshRenderers finishes revealing the arm.
                    rightHand.SetActive(false);
                    leftHand.SetActive(false);
                }
            }

            //turn off arm Mesh
            for (int i = 0; i < meshRenderersRight.Length; i++)
            {
                if (meshRenderersRight[i])
                    meshRenderersRight[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < meshRenderersLeft.Length; i++)
            {
                if (meshRenderersLeft[i])
                    meshRenderersLeft[i].gameObject.SetActive(false);
            }

            // Momentum is restored only after both sides are built, so the arm and body keep their
            // previous motion.
            ApplySavedVelocities();

            if (showRendrersCoroutine != null)
                StopCoroutine(showRendrersCoroutine);
            if (showCollidersCoroutine != null)
                StopCoroutine(showCollidersCoroutine);
            showRendrersCoroutine = StartCoroutine(ShowMeshRenderers(rightSplineTransform, leftSplineTransform));
            showCollidersCoroutine = StartCoroutine(ShowMeshColliders(rightSplineTransform, leftSplineTransform));
        }

        /// <summary>
        /// Each frame it shows up to speedUpArmDisplay segments per side. For example, 3 per frame
        /// over 10 segments takes 4 frames. Iteration is bounded by the right side's count. Each
        /// shown segment gets its collider mesh, but the collider object is disabled and added to a
        /// list. Arm.InitColliders receives the growing lists after every batch.
        /// </summary>
        IEnumerator ShowMeshRenderers(Transform rightSplineTransform, Transform leftSplineTransform)
        {
            int meshIndex = 0;

            List<Collider> rightColliderList = new List<Collider>();
            List<Collider> leftColliderList = new List<Collider>();

            int meshRenderersRightLength = meshRenderersRight.Length;

            while (meshIndex < meshRenderersRightLength)
            {
                for (int i = 0; i < speedUpArmDisplay.Get(); i++)
                {
                    if (meshRenderersRightLength > 0 && meshIndex < meshRenderersRightLength)
                    {
                        if (meshRenderersRight[meshIndex])
                        {
                            meshRenderersRight[meshIndex].gameObject.SetActive(true);

                            MeshFilter mf = meshRenderersRight[meshIndex].GetComponent<MeshFilter>();
                            if (mf)
                            {
                                Mesh sharedMesh = mf.mesh;
                                if (sharedMesh)
                                {
                                    sharedMesh.RecalculateBounds();
                                    var mc = meshRenderersRight[meshIndex].GetComponentInChildren<MeshCollider>(true);
                                    if (mc)
                                    {
                                        mc.sharedMesh = sharedMesh;
                                        rightColliderList.Add(mc);
                                        // Left disabled here so ShowMeshColliders can enable it
                                        // later, one segment per frame.
                                        mc.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        RestartEverythingSomethingWrong();
                                        yield break;
                                    }
                                }
                                else
                                {
                                    RestartEverythingSomethingWrong();
                                    yield break;
                                }
                            }
                            else
                            {
                                RestartEverythingSomethingWrong();
                                yield break;
                            }
                        }
                        else
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                    }

                    int meshRenderersLeftLength = meshRenderersLeft.Length;
                    if (meshRenderersLeftLength > 0 && meshIndex < meshRenderersLeftLength)
                    {
                        if (meshRenderersLeft[meshIndex])
                        {
                            meshRenderersLeft[meshIndex].gameObject.SetActive(true);

                            MeshFilter mf = meshRenderersLeft[meshIndex].GetComponent<MeshFilter>();
                            if (mf)
                            {
                                Mesh sharedMesh = mf.mesh;
                                if (sharedMesh)
                                {
                                    sharedMesh.RecalculateBounds();
                                    var mc = meshRenderersLeft[meshIndex].GetComponentInChildren<MeshCollider>(true);
                                    if (mc)
                                    {
                                        mc.sharedMesh = sharedMesh;
                                        leftColliderList.Add(mc);
                                        mc.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        RestartEverythingSomethingWrong();
                                        yield break;
                                    }
                                }
                                else
                                {
                                    RestartEverythingSomethingWrong();
                                    yield break;
                                }
                            }
                            else
                            {
                                RestartEverythingSomethingWrong();
                                yield break;
                            }
                        }
                        else
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                    }

                    meshIndex++;
                    if (meshIndex >= meshRenderersRightLength)
                        break;
                }

                arm.InitColliders(isPlayer, rightColliderList, leftColliderList);
                yield return null;
            }

            // Once every segment is visible, the hands pop in, scaling from 0.5 back to their set
            // size over 0.25 s.
            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                if (addHands.Get())
                {
                    if (rightHand != null)
                    {
                        rightHand.SetActive(true);
                        rightHand.transform.DOKill();
                        Vector3 scale = rightHand.transform.localScale;
                        rightHand.transform.localScale = Vector3.one * 0.5f;
                        rightHand.transform.DOScale(scale, 0.25f).SetEase(Ease.OutBounce);
                    }
                    if (leftHand != null)
                    {
                        leftHand.SetActive(true);
                        leftHand.transform.DOKill();
                        Vector3 scale = leftHand.transform.localScale;
                        leftHand.transform.localScale = Vector3.one * 0.5f;
                        leftHand.transform.DOScale(scale, 0.25f).SetEase(Ease.OutBounce);
                    }
                }
            }
        }

        /// <summary>
        /// Enables one collider per side per frame. It yields before each step, so collider
        /// activation trails the renderer reveal started in the same frame. Clearing isArmGrowing
        /// at the end removes DoUpdate's halved limits. With no right-side renderers the loop is
        /// skipped and growth ends at once.
        /// </summary>
        IEnumerator ShowMeshColliders(Transform rightSplineTransform, Transform leftSplineTransform)
        {
            Vector3 pos = Vector3.zero;


            int meshIndex = 0;
            int meshRenderersRightLength = meshRenderersRight.Length;
            while (meshIndex < meshRenderersRightLength)
            {
                yield return null;
                if (meshRenderersRightLength > 0 && meshIndex < meshRenderersRightLength)
                {
                    if (meshRenderersRight[meshIndex])
                    {
                        var mc = meshRenderersRight[meshIndex].GetComponentInChildren<MeshCollider>(true);
                        if (mc)
                        {
                            mc.gameObject.SetActive(true);

                            MeshFilter mf = meshRenderersRight[meshIndex].GetComponent<MeshFilter>();
                            if (mf)
                            {
                                Mesh sharedMesh = mf.mesh;
                                if (sharedMesh)
                                {
                                    sharedMesh.RecalculateBounds();
                                    mc.sharedMesh = sharedMesh;
                                }
                                else
                                {
                                    RestartEverythingSomethingWrong();
                                    yield break;
                                }
                            }
                            else
                            {
                                RestartEverythingSomethingWrong();
                                yield break;
                            }
                        }
                        else
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                    }
                    else
                    {
                        RestartEverythingSomethingWrong();
                        yield break;
                    }
                }
                else
                {
                    RestartEverythingSomethingWrong();
                    yield break;
                }

                int meshRenderersLeftLength = meshRenderersLeft.Length;
                if (meshRenderersLeftLength > 0 && meshIndex < meshRenderersLeftLength)
                {
                    if (meshRenderersLeft[meshIndex])
                    {
                        var mc = meshRenderersLeft[meshIndex].GetComponentInChildren<MeshCollider>(true);
                        if (mc)
                        {
                            mc.gameObject.SetActive(true);

                            MeshFilter mf = meshRenderersLeft[meshIndex].GetComponent<MeshFilter>();
                            if (mf)
                            {
                                Mesh sharedMesh = mf.mesh;
                                if (sharedMesh)
                                {
                                    sharedMesh.RecalculateBounds();
                                    mc.sharedMesh = sharedMesh;
                                }
                                else
                                {
                                    RestartEverythingSomethingWrong();
                                    yield break;
                                }
                            }
                            else
                            {
                                RestartEverythingSomethingWrong();
                                yield break;
                            }
                        }
                        else
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                    }
                    else
                    {
                        RestartEverythingSomethingWrong();
                        yield break;
                    }
                }

                meshIndex++;
            }

            isArmGrowing = false;
        }

        /// <summary>
        /// Sets the joint's mass scale to the connected mass divided by the body mass. A connected
        /// mass of 2 and a body mass of 4 give 0.5.
        /// </summary>
        void Apply(Joint j)
        {
            j.massScale = j.connectedBody.mass / rigidBody.mass;
            j.connectedMassScale = 1f;
        }

        /// <summary>
        /// Adds to the limits used by the next DoUpdate only, since DoUpdate zeroes them
        /// afterwards. A lasting effect needs a call before every DoUpdate, as Boost's update
        /// callback makes.
        /// </summary>
        public void ChangeVelocityLimits(Vector3 limit)
        {
            addedVelocityLimits = new Vector3(addedVelocityLimits.x + limit.x, addedVelocityLimits.y + limit.y, addedVelocityLimits.z + limit.z);
        }

        public void ChangeVelocity(Vector3 velocity)
        {
            addedVelocity = new Vector3(addedVelocity.x + velocity.x, addedVelocity.y + velocity.y, addedVelocity.z + velocity.z);
        }

        /// <summary>
        /// Both values start at vel and ease to zero on the fixed update. The tween rewrites them
        /// each step, so DoUpdate's reset does not end the effect early. Any previous velocity
        /// tween is killed first.
        /// </summary>
        public void TweenVelocity(Vector3 vel, float duration = 1.0f)
        {
            addedVelocity = vel;
            addedVelocityLimits = vel;

            velocityTween?.Kill();
            velocityLimitsTween?.Kill();
            velocityTween = DOTween.To(() => addedVelocity, x => addedVelocity = x, Vector3.zero, duration).SetEase(Ease.InSine).SetUpdate(UpdateType.Fixed);
            velocityLimitsTween = DOTween.To(() => addedVelocityLimits, x => addedVelocityLimits = x, Vector3.zero, duration).SetEase(Ease.InSine).SetUpdate(UpdateType.Fixed);
        }

        /// <summary>
        /// Expects at least five entries in the layout described in CreateNewArms. Only the
        /// velocity tween is stored in boostTweener. The limit and multiplier tweens started in
        /// OnStart are not stored, so Kill does not stop them. OnComplete clears the field so a
        /// later draw can boost again.
        /// </summary>
        public void Boost(List<Vector3> boostParams)
        {
            boostTweener?.Kill();
            boostVelocity = boostParams[0];
            boostLimits = boostParams[2];
            boostSpeedMultiplier = boostParams[4].x;
            boostTweener = DOTween.To(() => boostVelocity, x => boostVelocity = x, boostParams[1], boostParams[4].z).SetEase(Ease.Linear).
                OnStart(delegate ()
                {
                    DOTween.To(() => boostLimits, x => boostLimits = x, boostParams[3], boostParams[4].z).SetEase(Ease.Linear); ;
                    DOTween.To(() => boostSpeedMultiplier, x => boostSpeedMultiplier = x, boostParams[4].y, boostParams[4].z).SetEase(Ease.Linear); ;
                }).OnUpdate(delegate ()
            {
                ChangeVelocity(boostVelocity);
                ChangeVelocityLimits(boostLimits);
                // Multiplies on every tween update, but DoUpdate resets the value to 1 after each
                // use, so the factor does not compound across calls.
                speedRatioMultiplier *= boostSpeedMultiplier;
            }).OnComplete(delegate ()
            {
                boostTweener?.Kill();
                boostTweener = null;
            });
        }

        /// <summary>
        /// Does nothing while inactive. It pushes velocity into the body and arm, clamps it, and
        /// drives the hinge motor toward a speed-based target. It also breaks arm parts when the
        /// climber stalls and checks the level bounds every tenth frame. The per-call boost inputs
        /// are consumed and reset at the end.
        /// </summary>
        public virtual void DoUpdate()
        {
            if (!isActive)
                return;

            if (isArmCreated)
                AddVelocity(arm.rigidBody, addedVelocity + (Vector3.down * upgrade_speedValue.Get() * 0.1f));
            AddVelocity(rigidBody, addedVelocity + (Vector3.down * upgrade_speedValue.Get() * 0.1f));

            // Limits are laid out as (lowest x velocity, highest y velocity, highest x velocity),
            // clamped so x ≤ 0 and y, z ≥ 0. Example: (-5, 10, 15) plus (0, 0.175, 0.7) gives (-5,
            // 10.175, 15.7), or (-2.5, 5.09, 7.85) while the arm is growing.
            newLimits = new Vector3(velocityLimits.Get().x + addedVelocityLimits.x, velocityLimits.Get().y + addedVelocityLimits.y, velocityLimits.Get().z + addedVelocityLimits.z);
            if (newLimits.x > 0)
                newLimits.x = 0;
            if (newLimits.y < 0)
                newLimits.y = 0;
            if (newLimits.z < 0)
                newLimits.z = 0;

            if (isArmGrowing)
            {
                if (isArmCreated)
                    LimitVelocity(arm.rigidBody, newLimits * 0.5f);
                LimitVelocity(rigidBody, newLimits * 0.5f);//block player if arm going up
            }
            else
            {
                if (isArmCreated)
                    LimitVelocity(arm.rigidBody, newLimits);
                LimitVelocity(rigidBody, newLimits);
            }


            if (isArmCreated && raceIsStarted)
            {
                jointMotor = arm.hingeJoint.motor;
                if (!MASS_V1_FORMULA)
                {
                    // Target velocity sits between the configured min and max by speedRatio and is
                    // scaled by the boost multiplier. It is eased in by deltaTime /
                    // armLerpRotation. Example: min 100, max 300 and speedRatio 1.3 give 100 + 200
                    // × 1.3 = 360. Force is also divided by the arm mass.
                    jointMotor.targetVelocity = Mathf.Lerp(jointMotor.targetVelocity, (minMaxRotVelocity.Get()[0] + ((minMaxRotVelocity.Get()[1] - minMaxRotVelocity.Get()[0]) * speedRatio)) * speedRatioMultiplier, 1 / armLerpRotation.Get() * Time.deltaTime);
                    jointMotor.force = Mathf.Lerp(jointMotor.force, (minMaxRotForce.Get()[0] + ((minMaxRotForce.Get()[1] - minMaxRotForce.Get()[0]) * speedRatio)) * speedRatioMultiplier * (1 / arm.rigidBody.mass), 1 / arm.rigidBody.mass * (1 / armLerpRotation.Get()) * Time.deltaTime);
                }
                else
                {
                    // The alternative formula divides the target and the easing rate by the arm
                    // and body masses, so heavier arms turn and speed up more slowly.
                    jointMotor.targetVelocity = Mathf.Lerp(jointMotor.targetVelocity, (minMaxRotVelocity.Get()[0] + ((minMaxRotVelocity.Get()[1] - minMaxRotVelocity.Get()[0]) * speedRatio)) * speedRatioMultiplier * (1f / (0.75f * arm.rigidBody.mass)), 1 / (1f * arm.rigidBody.mass) * (1 / armLerpRotation.Get()) * Time.deltaTime);
                    jointMotor.force = Mathf.Lerp(jointMotor.force, (minMaxRotForce.Get()[0] + ((minMaxRotForce.Get()[1] - minMaxRotForce.Get()[0]) * speedRatio)) * speedRatioMultiplier * (1f / (0.75f * rigidBody.mass + arm.rigidBody.mass)), 1f / (1.25f * rigidBody.mass + arm.rigidBody.mass) * (1 / armLerpRotation.Get()) * Time.deltaTime);

                }
                arm.hingeJoint.useMotor = true;
                arm.hingeJoint.motor = jointMotor;

                // Both values are truncated hundredths. Below 20 means the arm turned less than
                // 0.2°. The second test means under 0.5° while the body moved less than 0.01
                // units.
                currentArmRotation = (int)Mathf.Abs((arm.transform.localRotation.eulerAngles.z - lastArmRotation) * 100);
                currentPlayerPos = (int)((transform.position - lastPlayerPos).magnitude * 100);

                if (isArmCreated)
                {
                    if (currentArmRotation < 20 || (currentArmRotation < 50 && currentPlayerPos < 1))
                    {
                        armBreakTimer += Time.deltaTime;

                        // Each break halves the wait, so a stuck arm breaks faster and faster: 2
                        // s, then 1 s, then 0.5 s.
                        if (armBreakTimer > waitForArmToBreak)
                        {
                            waitForArmToBreak /= 2;
                            armBreakTimer = 0;
                            arm.DestroyCollisionParts(isPlayer);
                        }
                    }
                    else
                    {
                        armBreakTimer = 0f;
                        // After movement, the wait eases 1% per call back toward the configured
                        // value.
                        waitForArmToBreak = Mathf.Lerp(waitForArmToBreak, waitBeforArmBreaks.Get(), 0.01f);
                    }
                }

                lastArmRotation = arm.transform.localRotation.eulerAngles.z;
                lastPlayerPos = transform.position;
            }

            addedVelocityLimits = Vector3.zero;
            addedVelocity = Vector3.zero;

            speedRatioMultiplier = 1.0f;

            // Checks bounds every tenth frame. Leaving them respawns the climber, but only while
            // the body is non-kinematic.
            if (Time.frameCount % 10 == 0)
            {
                if (transform.position.y < level.gameOverPositionY
                    || transform.position.x < level.gameOverPositionXMin
                    || transform.position.x > level.gameOverPositionXMax
                )
                {
                    RespawnPlayer();
                }
            }
        }

        void AddVelocity(Rigidbody rb, Vector3 speed)
        {
            rb.velocity += speed;
        }

        /// <summary>
        /// x is clamped between limits.x and limits.z, and y is capped at limits.y with no lower
        /// bound. z is always zeroed, which keeps motion in the XY plane.
        /// </summary>
        void LimitVelocity(Rigidbody rb, Vector3 limits)
        {
            newVelocity = rb.velocity;
            newVelocity.x = Mathf.Clamp(newVelocity.x, limits.x, limits.z);
            if (newVelocity.y > limits.y)
            {
                newVelocity.y = limits.y;
            }
            newVelocity.z = 0;
            rb.velocity = newVelocity;
        }

        /// <summary>
        /// Handles skin-selected events. In the shop or meta tests it always enables hands. Only
        /// the player's climber is changed, and a null skin returns after enabling hands. The old
        /// body is destroyed and replaced. A skin shoe becomes the hand prefab, otherwise the
        /// default hand is used. Outside those tests, hands are turned off.
        /// </summary>
        public void UpdateSkin(Skin _skin)
        {
            usingBigSkin = false;
            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                addHands.Set(true);
                if (isPlayer)
                {
                    // usingBigSkin has already been reset to false at this point.
                    if (_skin == null)
                        return;

                    if (_skin.previewPrefab)
                    {
                        if (playerBody != null)
                            Destroy(playerBody.gameObject);
                        playerBody = Instantiate(_skin.previewPrefab, transform).transform;
                        playerBody.localPosition = Vector3.zero;
                        playerBody.localRotation = Quaternion.identity;

                        SkinScale skinScale = playerBody.GetComponent<SkinScale>();
                        if (skinScale)
                        {
                            playerBody.localScale = Vector3.one * skinScale.scale;
                            if (skinScale.scale > 1.1f)
                                usingBigSkin = true;
                        }
                        else
                        {
                            usingBigSkin = true;
                            playerBody.localScale = Vector3.one * 1.25f;
                        }
                    }

                    if (_skin.shoe != null)
                    {
                        usingBigSkin = true;
                        newHandPrefab = _skin.shoe;
                    }
                    else
                        newHandPrefab = handPrefab;
                }
            }
            else
            {
                addHands.Set(false);
                newHandPrefab = null;
            }
        }

        /// <summary>
        /// Applies the prefabs passed to Init, for player and non-player alike. Unlike UpdateSkin
        /// it only deactivates the old body and never resets usingBigSkin to false.
        /// </summary>
        void DOUpdateSkin(GameObject bodyPrefab, GameObject shoePrefab)
        {
            if ((ABTestHandler.instance).testingShop || (ABTestHandler.instance).testingMeta)
            {
                addHands.Set(true);
                if (bodyPrefab != null)
                {
                    if (playerBody != null)
                        playerBody.gameObject.SetActive(false);
                    playerBody = Instantiate(bodyPrefab, transform).transform;
                    playerBody.localPosition = Vector3.zero;
                    playerBody.localRotation = Quaternion.identity;

                    SkinScale skinScale = playerBody.GetComponent<SkinScale>();
                    if (skinScale)
                    {
                        playerBody.localScale = Vector3.one * skinScale.scale;
                        if (skinScale.scale > 1.1f)
                            usingBigSkin = true;
                    }
                    else
                    {
                        playerBody.localScale = Vector3.one * 1.25f;
                        usingBigSkin = true;
                    }
                }

                if (shoePrefab != null)
                {
                    usingBigSkin = true;
                    newHandPrefab = shoePrefab;
                }
                else
                    newHandPrefab = handPrefab;
            }
            else
            {
                addHands.Set(false);
                newHandPrefab = null;
            }
        }

        /// <summary>
        /// Acts only when the flag matches this climber. It enables the shoe's collider and adds a
        /// rigidbody of mass 0.01, then drops the reference. After that, DestroyArm and
        /// CreateNewArms no longer destroy the shoe through this field.
        /// </summary>
        public void KillLeftShoe(bool isPlayer)
        {
            if (this.isPlayer != isPlayer)
                return;

            if (leftHand != null)
            {
                var col = leftHand.GetComponent<Collider>();
                if (col != null)
                {
                    col.enabled = true;
                }

                var rig = leftHand.AddComponent<Rigidbody>();
                if (rig != null)
                {
                    rig.mass = 0.01f;
                }
            }

            leftHand = null;
            isLeftShoeActive = false;
        }

        /// <summary>
        /// Mirror of KillLeftShoe for the right hand.
        /// </summary>
        public void KillRightShoe(bool isPlayer)
        {
            if (this.isPlayer != isPlayer)
                return;


            if (rightHand != null)
            {
                var col = rightHand.GetComponent<Collider>();
                if (col != null)
                {
                    col.enabled = true;
                }

                var rig = rightHand.AddComponent<Rigidbody>();
                if (rig != null)
                {
                    rig.mass = 0.01f;
                }
            }

            rightHand = null;
            isRightShoeActive = false;
        }
    }
}
