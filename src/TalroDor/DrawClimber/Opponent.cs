/*
 * Drives a computer-controlled climber that races the player. It steers the velocity and speed
 * multiplier inherited from PlayerBase and draws new arms on a timer. Each DoUpdate compares its
 * position with the player and the finishing line, sets flags, then picks one mode in priority
 * order: teleport forward when far behind, speed up when behind, slow down when far ahead,
 * otherwise follow a speed ratio from the win or lose list indexed by totalLoseCount. New arms
 * come from the CreateArmShape coroutine, started when nextTimer passes, when the opponent stalls,
 * or early when CheckIfStuck finds the player stuck. Init must run before DoUpdate, because it
 * sets the distance thresholds, the player and camera references and the shape bag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;
using System.Linq;
using TMPro;
using TalroDor.Internal;

namespace TalroDor.DrawClimber
{
    public class Opponent : PlayerBase
    {
        /// <summary>
        /// Until this is true, isNearTheEnd returns false and DoUpdate skips the end-of-level
        /// slowdown, so the finishing line is only read after the level exists.
        /// </summary>
        [SerializeField] GlobalBool levelCreationDone = null;
        [SerializeField] Text textNickname = null;
        [SerializeField] private protected GlobalFloat screenRatioWidthHeight = null;
        /// <summary>
        /// Seconds the player must stay stuck before CheckIfStuck moves the opponent's next arm
        /// change to the current time.
        /// </summary>
        [SerializeField] private protected GlobalFloat WaitBeforeChangingArms = null;
        /// <summary>
        /// Speed ratio targets indexed by the absolute totalLoseCount: the win list is used when
        /// the count is negative, the lose list otherwise.
        /// </summary>
        [SerializeField] GlobalListFloat speedRatioWinList = null;
        [SerializeField] GlobalListFloat speedRatioLoseList = null;

        public Player player;
        public Renderer myRenderer;
        public Camera cam;
        public ArmShape[] armShapesPrefabs;
        /// <summary>
        /// Bag of shapes not yet drawn. CreateArmShape removes each pick and refills the bag from
        /// armShapesPrefabs once it is empty, so every shape is drawn once before any repeats.
        /// </summary>
        List<ArmShape> armShapesRandomList;

        int randomIndex;
        /// <summary>
        /// Time since level load at which the next arm change is due.
        /// </summary>
        float nextTimer;

        /// <summary>
        /// Time constants for the Lerp calls in DoUpdate: the rate per second is 1 / value, so a
        /// smaller value converges faster.
        /// </summary>
        public float speedSpeedUp = 5f;
        public float speedSlowDown = 5f;
        public float speedGoBackToNormal = 1f;

        /// <summary>
        /// Defaults only; Init overwrites all of these except the two end-of-level distances, which
        /// it sets to these same values.
        /// </summary>
        float xPositionBeforePlayer = 5;
        float xPositionAfterPlayer = 10;
        float xPositionTooFarBehind = 15;
        float xDoMovePlayerBehind = 10;
        float xPositionBeforeTheEnd = 25;
        float slowDowndistanceBeforeTheEnd = 20;

        /// <summary>
        /// Earliest time a teleport may start. DisableTeleport moves it 2 seconds ahead, which acts
        /// as a cooldown.
        /// </summary>
        float waitBeforeTeleport;
        /// <summary>
        /// Count of consecutive two-frame samples in which the opponent moved less than 0.01 units.
        /// </summary>
        int nbWaitFrames;

        /// <summary>
        /// Refreshed every second or fourth frame, and held unchanged between refreshes.
        /// </summary>
        bool doSpeedUp;
        bool doSlowDown;
        bool doTeleport;
        bool doSlowDownBeforeTheEnd;


        Vector3 LastPos = Vector3.zero;

        float maxVelocityInBackToNormal = 4;
        Vector3 veloTemp;
        JointMotor motor;
        Tweener teleportTween;

        Vector3 teleportRayCastOrigin;
        int speedRatioIndex;

        /// <summary>
        /// Multiplies the normal-mode speed ratio target. It ranges from 0.75 at the finishing line
        /// to 1 away from it.
        /// </summary>
        float slowDownFactor = 1f;

        /// <summary>
        /// Captured when a teleport starts. Only the two motor values are restored afterwards,
        /// because DisableTeleport overwrites the velocity with a fixed launch value.
        /// </summary>
        Vector3 velocityBeforeTeleport;
        float motorVelocityBeforeTeleport;
        float motorForceBeforeTeleport;

        /// <summary>
        /// Seconds between arm changes, walked in order by randomIndex and wrapped back to the
        /// start.
        /// </summary>
        public float[] randomTimerList = new float[] { 1, 0.75f, 0.5f, 0.75f, 1.25f, 0.5f, 0.5f, 1, 1.25f };

        List<string> armFeatures = new List<string>();

        float veloX = 0;
        bool wallInPortion = false;

        /// <summary>
        /// Set once the slowdown has brought the multiplier near zero in wait-for-player mode, so
        /// that resuming normal mode triggers an immediate arm change.
        /// </summary>
        bool opponentIsWaiting;

        Vector3 newRigidBodyPos;

        public void SetNickname(string s)
        {
            textNickname.text = s;
        }

        public override void Awake()
        {
            armFeatures = new List<string>();
            base.Awake();
            SetIsPlayer(false);

            // A rate of 1 / 0.01 gives a Lerp factor of 100 * deltaTime, about 1.67 at 60 fps.
            // Mathf.Lerp clamps the factor to 1, so the slowdown reaches its target in a single
            // frame.
            if (ABTestHandler.instance.iAWaitForPlayer)
            {
                speedSlowDown = 0.01f;
            }
        }


        public override void Init(Level level, DrawingManager drawingManager, GameObject bodyPrefab = null, GameObject shoe = null)
        {
            base.Init(level, drawingManager, bodyPrefab, shoe);
            // A separate list, so removing picks from the bag leaves the prefab array intact.
            armShapesRandomList = armShapesPrefabs.ToList();
            cam = Camera.main;
            player = FindObjectOfType<Player>();

            // Thresholds come in three screen-ratio bands (below 0.5, below 0.7, the rest), and
            // narrower ratios get shorter distances. In wait-for-player mode the ahead threshold
            // is 2 larger in each band.
            if (screenRatioWidthHeight.value < 0.5f)
            {
                xPositionBeforePlayer = 3;

                if (ABTestHandler.instance.iAWaitForPlayer)
                {
                    xPositionAfterPlayer = 11;
                }
                else
                {
                    xPositionAfterPlayer = 9;
                }

                xPositionTooFarBehind = 6;
                xDoMovePlayerBehind = 3;
            }
            else if (screenRatioWidthHeight.value < 0.7f)
            {
                xPositionBeforePlayer = 4;
                if (ABTestHandler.instance.iAWaitForPlayer)
                {
                    xPositionAfterPlayer = 12;
                }
                else
                {
                    xPositionAfterPlayer = 10;
                }

                xPositionTooFarBehind = 8;
                xDoMovePlayerBehind = 4;
            }
            else
            {
                xPositionBeforePlayer = 5;
                if (ABTestHandler.instance.iAWaitForPlayer)
                {
                    xPositionAfterPlayer = 17;
                }
                else
                {
                    xPositionAfterPlayer = 15;
                }
                xPositionTooFarBehind = 10;
                xDoMovePlayerBehind = 5;
            }


            xPositionBeforeTheEnd = 25f;
            slowDowndistanceBeforeTheEnd = 20f;

            // Set to the current time, so a teleport is allowed from the start.
            waitBeforeTeleport = Time.timeSinceLevelLoad;
        }

        public override void StartPlayer()
        {
            base.StartPlayer();

            // Schedules the first arm change using the current randomTimerList entry.
            nextTimer = Time.timeSinceLevelLoad + randomTimerList[randomIndex];
        }

        public override  void StopPlayer(string why = "")
        {
            base.StopPlayer(why);
        }

        public override void StopPlayer(int currentLevel, bool perfect, int score)
        {
            base.StopPlayer(currentLevel, perfect, score);
        }

        public bool isVisible()
        {
            return SUtil.IsVisibleFrom(myRenderer, cam);
        }

        /// <summary>
        /// Tests position only: true when the opponent is more than xPositionBeforePlayer behind
        /// the player on x.
        /// </summary>
        bool isBeforePlayerAndInvisible
        {
            get
            {
                if (transform.position.x < player.transform.position.x - xPositionBeforePlayer)
                {
                    return true;
                }
                return false;
            }
        }

        bool isAfterPlayerAndInvisible
        {
            get
            {
                // In wait-for-player mode the opponent must be ahead on x and farther than the
                // threshold in straight-line distance. Otherwise only the x gap counts.
                if (ABTestHandler.instance.iAWaitForPlayer)
                {
                    if (transform.position.x > player.transform.position.x)
                    {
                        if ((transform.position - player.transform.position).magnitude > xPositionAfterPlayer)
                        {
                            return true;
                        }
                    }
                }
                else if (transform.position.x > player.transform.position.x + xPositionAfterPlayer)
                {
                    return true;
                }
                return false;
            }
        }

        bool isTooFarBehind
        {
            get
            {
                // The body is kinematic during a teleport tween, so a running teleport cannot
                // start another one.
                if (transform.position.x < (player.transform.position.x - xPositionTooFarBehind) && !rigidBody.isKinematic)
                {
                    return true;
                }
                return false;
            }
        }

        bool isNearTheEnd
        {
            get
            {
                if (!levelCreationDone.value) { return false; }

                // Also stays true after the opponent passes the line.
                if(transform.position.x > level.finishingLine.transform.position.x - xPositionBeforeTheEnd)
                {
                    return true;
                }

                return false;
            }
        }

        public override void DoUpdate()
        {
            if (Time.frameCount % 2 == 0)
            {
                doSpeedUp = isBeforePlayerAndInvisible;
                doSlowDown = isAfterPlayerAndInvisible;
                doSlowDownBeforeTheEnd = isNearTheEnd;
            }

            if (Time.frameCount % 4 == 0)
            {
                doTeleport = isTooFarBehind;
            }

            // Runs before the mode logic, so a nextTimer reset made here is acted on in this same
            // frame.
            CheckIfStuck();

            
            if (levelCreationDone.value)
            {
                if (doSlowDownBeforeTheEnd)
                {
                    // Scales the remaining distance into 0..1. For example, 10 units from the line
                    // gives 10 / 20 = 0.5 and a factor of 0.875; at or past the line the factor is
                    // 0.75.
                    dist = Mathf.Clamp(level.finishingLine.transform.position.x - transform.position.x, 0, slowDowndistanceBeforeTheEnd) / (slowDowndistanceBeforeTheEnd);
                    slowDownFactor = .75f + (.25f) * dist;
                }
                else
                {
                    // Eases 10% of the remaining gap back to 1 each frame.
                    slowDownFactor = Mathf.Lerp(slowDownFactor, 1, .1f);
                }
            }
            


            if (Time.frameCount % 20 == 0)
            {
                // The int cast truncates, so z is zeroed only once its magnitude reaches 0.01.
                if ((int)(transform.localPosition.z * 100) != 0)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
                }
            }

            // The branches are exclusive: teleport beats speed-up, which beats slow-down, which
            // beats the normal list-driven speed.
            if (doTeleport && Time.timeSinceLevelLoad > waitBeforeTeleport && !rigidBody.isKinematic)
            {
                veloX = Mathf.Lerp(veloX, 0, (1f / speedGoBackToNormal) * Time.deltaTime);

                // The cast starts 100 units above the level bounds, at the x the player would have
                // if they were xPositionTooFarBehind behind. If it misses, nothing moves and the
                // attempt repeats while doTeleport stays set.
                teleportRayCastOrigin = new Vector3(player.transform.position.x - xPositionTooFarBehind, level.levelBounds.max.y + 100,  transform.position.z );


                // Does the ray intersect any walls
                if (Physics.SphereCast(teleportRayCastOrigin, sphereCastRadius, Vector3.down, out hit, 100000, sphereCastLayerMask.value))
                {
                    teleportTween?.Kill();

                    velocityBeforeTeleport = rigidBody.velocity;

                    if (isArmCreated)
                    {
                        motorVelocityBeforeTeleport = arm.hingeJoint.motor.targetVelocity;
                        motorForceBeforeTeleport = arm.hingeJoint.motor.force;
                    }

                    // Kinematic bodies let the tween move the opponent without physics fighting
                    // it, and they keep isTooFarBehind false while the tween runs.
                    rigidBody.isKinematic = true;
                    if (isArmCreated)
                    {
                        arm.rigidBody.isKinematic = true;
                    }

                    // The duration grows with distance at 0.02 seconds per unit; a 50-unit jump
                    // takes 1 second.
                    float timeToTeleport = ((hit.point + Vector3.up * sphereCastRadius) - transform.position).magnitude * .02f;

                    teleportTween = transform.DOMove(hit.point + Vector3.up * sphereCastRadius, timeToTeleport).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        DisableTeleport();
                    });
                }

                speedRatioMultiplier = Mathf.Lerp(speedRatioMultiplier, 1, (1f / speedGoBackToNormal) * Time.deltaTime);
            }
            else if (doSpeedUp)
            {

                // Aims the extra x velocity at a target speed minus the current x velocity. For
                // example, with totalLoseCount 5 and an upgrade value of 0.2 the target is (4 -
                // 0.5) * 1.2 = 4.2.
                veloX = Mathf.Lerp(veloX, (4 - (totalLoseCount.value * .1f)) * (1 + GetSpeedUpgradeValue()) - rigidBody.velocity.x, (1f / speedSpeedUp) * Time.deltaTime);

                ChangeVelocityLimits(new Vector3(0, 1, 8));

                speedRatioMultiplier = Mathf.Lerp(speedRatioMultiplier, 1.5f, (1f / speedSpeedUp) * Time.deltaTime);
            }
            else if(doSlowDown)
            {
                veloX = Mathf.Lerp(veloX, 0, (1f / speedGoBackToNormal) * Time.deltaTime); 
                // The int cast treats any multiplier below 0.01 as zero, which is when the
                // opponent counts as waiting.
                speedRatioMultiplier = Mathf.Lerp(speedRatioMultiplier, 0, (1f / speedSlowDown) * Time.deltaTime);
                if (ABTestHandler.instance.iAWaitForPlayer)
                {
                    if ((int)(speedRatioMultiplier * 100) == 0)
                    {
                        opponentIsWaiting = true;
                    }
                }
                
            }
            else
            {
                if(ABTestHandler.instance.iAWaitForPlayer)
                {
                    if (opponentIsWaiting)
                    {
                        opponentIsWaiting = false;
                        // Leaving the wait forces an arm change on this frame.
                        nextTimer = Time.timeSinceLevelLoad;
                    }
                }
                veloX = Mathf.Lerp(veloX, 0, (1f / speedGoBackToNormal) * Time.deltaTime);

                // Example with a four-entry win list and totalLoseCount -6: the index 6 is clamped
                // to 4, and because 4 > 3 the count is pulled back to -3. Later frames then use
                // the last entry.
                speedRatioIndex = Mathf.Abs(totalLoseCount.value);

                if (totalLoseCount.value < 0)
                {
                    speedRatioIndex = Mathf.Clamp(speedRatioIndex, 0, speedRatioWinList.value.Count);

                    speedRatioMultiplier = Mathf.Lerp(speedRatioMultiplier, SUtil.Get(speedRatioWinList.value, speedRatioIndex) * slowDownFactor, (1f / speedGoBackToNormal) * Time.deltaTime);

                    if (speedRatioIndex > (speedRatioWinList.value.Count - 1))
                    {
                        totalLoseCount.value = (int)((speedRatioWinList.value.Count - 1) * Mathf.Sign(totalLoseCount.value));
                    }
                    
                }
                else
                {
                    speedRatioIndex = Mathf.Clamp(speedRatioIndex, 0, speedRatioLoseList.value.Count);

                    speedRatioMultiplier = Mathf.Lerp(speedRatioMultiplier, SUtil.Get(speedRatioLoseList.value, speedRatioIndex) * slowDownFactor, (1f / speedGoBackToNormal) * Time.deltaTime);

                    if (speedRatioIndex > (speedRatioLoseList.value.Count - 1))
                    { 
                        totalLoseCount.value = (int)((speedRatioLoseList.value.Count - 1) * Mathf.Sign(totalLoseCount.value));
                    }
                }
            }

            // veloX is handed to ChangeVelocity every frame, before the base update runs.
            ChangeVelocity(new Vector3(veloX, 0, 0));

            base.DoUpdate();


            // Stall detection samples every second frame. More than 15 near-still samples while
            // the multiplier is above 0.1 forces an arm change.
            if (!rigidBody.isKinematic)
            {
                if (Time.frameCount % 2 == 0)
                {
                    dist = (transform.position - LastPos).magnitude;

                    LastPos = transform.position;

                    if (dist < .01f)
                    {
                        nbWaitFrames++;
                    }
                    else
                    {
                        nbWaitFrames = 0;
                    }
                }
            }

            if (!doSlowDown)
            {
                // Arm changes are suspended while slowing down, so the waiting opponent does not
                // redraw.
                if (Time.timeSinceLevelLoad > nextTimer || (nbWaitFrames > 15 && speedRatioMultiplier > .1f))
                {
                    nbWaitFrames = 0;
                    // When the body is kinematic, StartPlayer is called first. It sets nextTimer,
                    // but the code below overwrites it.
                    if (rigidBody.isKinematic)
                    {
                        StartPlayer();
                        if (!creatingArms)
                        {

                            // Only reached when creatingArms is false, so the stored handle
                            // belongs to a finished or stopped coroutine.
                            if (CreateArmShapeCoroutine != null)
                            {
                                StopCoroutine(CreateArmShapeCoroutine);
                            }
                            CreateArmShapeCoroutine = StartCoroutine(CreateArmShape());
                        }

                    }
                    else
                    {
                        if (!creatingArms)
                        {
                            if (CreateArmShapeCoroutine != null)
                            {
                                StopCoroutine(CreateArmShapeCoroutine);
                            }
                            CreateArmShapeCoroutine = StartCoroutine(CreateArmShape());

                        }
                    }
                          

                    // The index advances before it is used, so the next interval uses the
                    // following entry.
                    randomIndex++;
                    if (randomIndex > randomTimerList.Length - 1)
                    {
                        randomIndex = 0;
                    }

                    if (level.GetPortionFeatureAt(transform.position).value.Contains("MUR"))
                    {
                        if (lastGameLose.value)
                        {
                            // Intervals are shortened by a random factor when the portion feature
                            // contains "MUR": to 25–50% after a lost game, 50–100% otherwise. The
                            // flag set here also makes CreateArmShape skip feature matching after
                            // a lost game.
                            nextTimer = Time.timeSinceLevelLoad + SUtil.Get(randomTimerList, randomIndex) * Random.Range(.25f, .5f);
                        }
                        else
                        {
                            nextTimer = Time.timeSinceLevelLoad + SUtil.Get(randomTimerList, randomIndex) * Random.Range(.5f, 1);
                        }

                        wallInPortion = true;
                    }
                    else
                    {
                        wallInPortion = false;

                        nextTimer = Time.timeSinceLevelLoad + SUtil.Get(randomTimerList, randomIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a teleport when the tween completes. It restores physics and relaunches the body
        /// and arm at a fixed (10, -0.25, 0) velocity rather than the saved one.
        /// </summary>
        void DisableTeleport()
        {
            rigidBody.isKinematic = false;
            if (isArmCreated)
            {
                arm.rigidBody.isKinematic = false;
            }
            

            teleportTween?.Kill();
            teleportTween = null;

            doTeleport = false;
            velocityBeforeTeleport.x = 10;
            velocityBeforeTeleport.y = -.25f;
            velocityBeforeTeleport.z = 0;
            rigidBody.velocity = velocityBeforeTeleport;
            if (isArmCreated)
            {
                arm.rigidBody.velocity = velocityBeforeTeleport;
            }
           

            if (isArmCreated)
            {
                // JointMotor is a struct, so it is copied, edited and assigned back to take
                // effect.
                motor = arm.hingeJoint.motor;
                motor.targetVelocity = motorVelocityBeforeTeleport;
                motor.force = motorForceBeforeTeleport;
                arm.hingeJoint.motor = motor;
            }

            // Prevents another teleport for 2 seconds.
            waitBeforeTeleport = Time.timeSinceLevelLoad + 2;
        }


        

        ArmShape LastArmShape;
        string portionFeature;
        ArmShape newArmShape;
        bool creatingArms = false;

        Coroutine CreateArmShapeCoroutine;
        /// <summary>
        /// Coroutine that replaces the arms with a shape suited to the current level portion.
        /// creatingArms is true while it runs, which stops DoUpdate from starting another.
        /// </summary>
        IEnumerator CreateArmShape()
        {
            creatingArms = true;

            // Skips drawing while the speed multiplier is near zero.
            if (Mathf.Abs(speedRatioMultiplier) < .1f)
            {
                creatingArms = false;

                yield break;
            }

            portionFeature = level.GetPortionFeatureAt(transform.position).value;

            int random = Random.Range(0, armShapesRandomList.Count);

            int nbTry = 10;
            ArmShape pickedShape = null;

            while (nbTry > 0)
            {
                pickedShape = SUtil.Get(armShapesRandomList, random);
                // Removes the pick from the bag and refills the bag when it empties, so the next
                // Random.Range never sees an empty list unless armShapesPrefabs is empty.
                armShapesRandomList.RemoveAt(random);
                if (armShapesRandomList.Count == 0)
                {
                    armShapesRandomList = armShapesPrefabs.ToList();
                }

                // After a lost game on a wall portion, the first pick is used without matching.
                if (lastGameLose.value && wallInPortion)
                {
                    creatingArms = false;

                    break;
                }

                foreach (var item in pickedShape.portionFeatures)
                {
                    if (string.Compare(item.value, portionFeature) == 0)
                    {
                        // Setting nbTry to 0 lets the decrement below end the loop. If 10 picks
                        // never match, the last pick is used.
                        nbTry = 0;
                        break;
                    }
                }

                nbTry--;

                if (nbTry > 0)
                {
                    random = Random.Range(0, armShapesRandomList.Count);
                }
            }


            // Drawing the same shape twice in a row is skipped.
            if (LastArmShape == pickedShape)
            {
                creatingArms = false;

                yield break;
            }

            // Waits one frame before building the arms.
            yield return null;

            // The prefab is instantiated only to read its initialised spline, then destroyed once
            // CreateNewArms has used it.
            newArmShape = Instantiate(pickedShape).GetComponentInChildren<ArmShape>();
            newArmShape.Init();
            CreateNewArms(newArmShape.spline);
            Destroy(newArmShape.gameObject);

            LastArmShape = pickedShape;
            creatingArms = false;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (CreateArmShapeCoroutine != null)
            {
                StopCoroutine(CreateArmShapeCoroutine);
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();
            if (CreateArmShapeCoroutine != null)
            {
                StopCoroutine(CreateArmShapeCoroutine);
            }
            // Clears creatingArms because a stopped coroutine never reaches its own reset.
            creatingArms = false;
        }

        public override void RespawnPlayer()
        {
            // Stops the teleport tween and any arm drawing, then resets the timers so the next
            // DoUpdate draws arms at once.
            teleportTween?.Kill();

            if (CreateArmShapeCoroutine != null)
            {
                StopCoroutine(CreateArmShapeCoroutine);
            }
            creatingArms = false;

            base.RespawnPlayer();

            nbWaitFrames = 0;
            

            randomIndex = 0;
            nextTimer = Time.timeSinceLevelLoad;
        }

        /// <summary>
        /// Shows the last sphere-cast hit and the ray from the teleport origin in the editor.
        /// </summary>
        void OnDrawGizmos()
        {
            Vector3 direction = hit.point;

            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(hit.point + Vector3.up * sphereCastRadius, sphereCastRadius);
            Gizmos.color = Color.red;
            Gizmos.DrawLine(teleportRayCastOrigin, hit.point);
        }

        /// <summary>
        /// Player progress in hundredths of a unit: the best x reached and the y band covered since
        /// x last improved.
        /// </summary>
        float progressPositionX;
        float lastProgresProgressionX;
        float progressPositionY;
        float lastProgresProgressionMinY;
        float lastProgresProgressionMaxY;
        float playerTimerProgression;

        /// <summary>
        /// Watches the player, not the opponent. While the player's body is not kinematic and it
        /// neither gains x nor leaves its y band, stuck time accrues. Past WaitBeforeChangingArms
        /// seconds, the opponent's nextTimer is set to now. For example, a player held at x 1234
        /// and bouncing between y 500 and 520 accumulates time.
        /// </summary>
        void CheckIfStuck()
        {
            progressPositionX = (int)(player.transform.position.x * 100);
            progressPositionY = (int)(player.transform.position.y * 100);

            if (!player.rigidBody.isKinematic)
            {
                if (progressPositionX <= lastProgresProgressionX)
                {
                    if (progressPositionY >= lastProgresProgressionMinY && progressPositionY <= lastProgresProgressionMaxY)
                    {

                        playerTimerProgression+= Time.deltaTime;

                        if (playerTimerProgression > WaitBeforeChangingArms.value)
                        {
                            nextTimer = Time.timeSinceLevelLoad;
                            playerTimerProgression = 0;
                            lastProgresProgressionX = progressPositionX;
                            lastProgresProgressionMinY = progressPositionY;
                            lastProgresProgressionMaxY = progressPositionY;
                        }
                    }
                    else
                    {
                        // Leaving the band resets the timer, and the band then widens below to
                        // include the new y.
                        playerTimerProgression = 0;
                    }
                }
                else
                {
                    // Any x gain restarts the timer and shrinks the band to the current point.
                    playerTimerProgression = 0;
                    lastProgresProgressionX = progressPositionX;
                    lastProgresProgressionMinY = progressPositionY;
                    lastProgresProgressionMaxY = progressPositionY;
                }
                

               
            }

            // The best x and the y band update every frame, even while the player is kinematic.
            if (progressPositionX > lastProgresProgressionX)
            {
                lastProgresProgressionX = progressPositionX;
            }

            if (progressPositionY > lastProgresProgressionMaxY)
            {
                lastProgresProgressionMaxY = progressPositionY;
            }
            if (progressPositionY < lastProgresProgressionMinY)
            {
                lastProgresProgressionMinY = progressPositionY;
            }

           
        }

    }
}
