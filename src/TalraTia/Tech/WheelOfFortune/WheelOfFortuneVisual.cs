/*
 * Drives the prize wheel from the reward module's state. On Ready it rebuilds the slices from the
 * reward picker's candidates and scales the background. On Playing it spins the cursor to a slice
 * matching the first picked reward. The spin is timer-driven: each tick eases the cursor angle
 * along a curve, highlights the slice under it and slows the lamps. On stop it pulses the slices,
 * plays particles and haptics, and completes the module. Surplus slices are deactivated rather
 * than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech.Common;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using TalraTia.Tech.Times;
using TMPro;
using TalroDor.Internal;

namespace TalraTia.Tech.WheelOfFortune
{
    public class WheelOfFortuneVisual : RVModuleListener
    {
        private static readonly int s_Spin = Animator.StringToHash("Spin");
        private static readonly int s_Idle = Animator.StringToHash("Idle");
        [SerializeField] bool isSizeCommon = true;
        /// <summary>
        /// Both arrays are used only when isSizeCommon is false and are indexed by slice position.
        /// The first holds the fill share (0..1) and the second the degrees advanced to the next
        /// slice, so each needs an entry per candidate.
        /// </summary>
        [SerializeField] float[] perSlicePercentage = default;
        [SerializeField] int[] perSliceSizeInDegree = default;
        [SerializeField] GameObject prefab = default;
        private List<WheelOfFortuneSlice> slices = default;
        [SerializeField] WheelOfFortuneVisualData visual = default;
        [SerializeField] WheelOfFortuneSequenceData sequence = default;
        [SerializeField] Transform canvasGroupBackground = default;
        [SerializeField] Transform sliceRoot = default;
        [SerializeField] Transform cursorRoot = default;
        [SerializeField] Animator lampsAnimator = default;
        [SerializeField] ParticleSystem particlesReward = default;
        public Transform Cursor => cursorRoot;
        private Timer timer = default;
        /// <summary>
        /// Start and end of the spin in degrees, set in Play and interpolated on every tick.
        /// </summary>
        private float startingAngle = default;
        private float completeRotation = default;

        #region MonoBehaviour Callbacks
        public override void Start()
        {
            // The slice list and timer must exist before Refresh or Play touch them.
            slices = new List<WheelOfFortuneSlice>();
            timer = new Timer();

            base.Start();
        }
        #endregion

        protected override void OnStateChange(RVModuleState state)
        {
            if(state == RVModuleState.Ready)
            {
                Refresh();
            }
            else if(state == RVModuleState.Playing)
            {
                Play(module.PickedRewards[0]);
            }
        }

        private void Refresh()
        {
            RefreshSlices();
            RefreshVisual();
        }

        private void RefreshSlices()
        {
            // Candidates are rebuilt first, so the count below reflects the current picker setup.
            module.RewardPicker.SetupCandidates();
            var __candidates = module.RewardPicker.Candidates;

            // Even split: 8 candidates give a pie of 0.125 and starts 45 degrees apart. The
            // integer cast truncates, so 7 candidates step by 51 degrees while each fill covers
            // about 51.4.
            var __defaultPie = 1f / __candidates.Count;
            var __perSliceAmount = (int)(360 * __defaultPie);
            int __startingDegree = 0;

            // The pool only grows; when candidates shrink, the extra slices remain and are
            // deactivated in the loop below.
            var __toAdd = __candidates.Count - slices.Count;

            for (int i = 0; i < __toAdd; i++)
            {
                var slice = Instantiate(prefab, sliceRoot);
                slices.Add(slice.GetComponent<WheelOfFortuneSlice>());
            }

            for (int i = 0; i < slices.Count; i++)
            {
                var __isActive = i < __candidates.Count;
                slices[i].gameObject.SetActive(__isActive);

                if (__isActive)
                {
                    if (!isSizeCommon)
                    {
                        __defaultPie = perSlicePercentage[i];
                        __perSliceAmount = perSliceSizeInDegree[i];
                    }

                    slices[i].Init(__candidates[i], __defaultPie, __startingDegree, visual, i);
                    // The start angle accumulates over active slices only, so each begins where
                    // the previous step ended.
                    __startingDegree += __perSliceAmount;
                }
            }
        }

        private void RefreshVisual()
        {
            // Uniform scale that makes the background's width match sizeInPixel; a 1024-wide
            // background with sizeInPixel 512 gets scale 0.5.
            var __scale = visual.sizeInPixel / (canvasGroupBackground.transform as RectTransform).sizeDelta.x;
            canvasGroupBackground.localScale = new Vector3(__scale, __scale, 1f);

            lampsAnimator.speed = 1;
        }
        
        public void Play(int rewardId)
        {
            // Several slices can carry the same reward id, and one of them is picked at random as
            // the landing slice, so at least one must match.
            var __matches = new List<int>();

            for (int i = 0; i < slices.Count; i++)
            {
                if(slices[i].gameObject.activeSelf && slices[i].Candidate.id == rewardId)
                {
                    __matches.Add(i);
                }
            }

            var __finalIndex = __matches[Random.Range(0, __matches.Count)];
            var __targetAngle = slices[__finalIndex].MedianAngle;

            // The cursor's z angle is stored negated, so 360 minus it recovers the spin angle it
            // was left at. The end angle is whole turns plus the complement of the target median.
            // Example: 5 turns to a median of 45 gives 1800 + 315 = 2115, and -2115 is 45 modulo
            // 360.
            startingAngle = 360 - cursorRoot.rotation.eulerAngles.z;
            completeRotation = sequence.rotation * 360 + (360 - __targetAngle);

            timer.Ticked += OnTick;
            timer.Stopped += OnStopped;
            timer.Start(sequence.duration);

            lampsAnimator.SetTrigger(s_Spin);
            HapticHelper.HeavyImpact();
        }

        private void OnTick(Timer _timer)
        {
            // LerpUnclamped lets the curve overshoot the end angle and swing back; the result is
            // negated so the cursor turns clockwise.
            var __correctedAngle = Mathf.LerpUnclamped(startingAngle, completeRotation, sequence.curve.Evaluate(timer.PastNormalized));
            __correctedAngle *= -1;

            cursorRoot.rotation = Quaternion.Euler(0, 0, __correctedAngle);
            // Lamp speed falls linearly from 2 at the start of the spin to 0 at the end.
            lampsAnimator.speed = (1 - timer.PastNormalized) * 2;

            // Correct the value
            while(__correctedAngle < 0)
            {
                __correctedAngle += 360;
            }

            // The angle now lies in 0..360: -2115 becomes 45, which falls inside a slice spanning
            // 0 to 90.
            __correctedAngle %= 360;
            
            for (int i = 0; i < slices.Count; i++)
            {
                // Bounds are exclusive, so an angle exactly on a slice edge highlights no slice.
                var __state = __correctedAngle > slices[i].MinAngle && __correctedAngle < slices[i].MaxAngle;
                slices[i].SwitchOverlayState(__state);
            }
        }

        private void OnStopped(Timer _timer)
        {
            lampsAnimator.SetTrigger(s_Idle);
            lampsAnimator.speed = 1;

            for (int i = 0; i < slices.Count; i++)
            {
                // Only active slices pulse; pooled slices deactivated by the last refresh stay
                // still.
                if(slices[i].isActiveAndEnabled)
                {
                    slices[i].StartFadeInOut();
                }
            }

            // Stopping before playing restarts the burst from the beginning even if particles are
            // still alive.
            particlesReward.Stop();
            particlesReward.Play();

            HapticHelper.Success();
            module.Complete();
            timer.Unbind();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            timer?.Dispose();
            slices.Clear();
        }
    }
}
