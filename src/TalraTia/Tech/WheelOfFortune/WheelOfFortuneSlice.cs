/*
 * Builds and animates one slice of the prize wheel. Init shapes the filled image and overlay from
 * the slice's share of the circle and places the slice, icon and label along its median direction.
 * It then fills the icon and label from the candidate's pack. The angle range stored here is what
 * the wheel compares the cursor against while spinning, switching the overlay on the slice under
 * the cursor and firing a light haptic on entry. After the spin, StartFadeInOut pulses the overlay
 * alpha every frame with no end condition.
 */
using TalroDor.Internal;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech.Common;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.WheelOfFortune
{
    public class WheelOfFortuneSlice : MonoBehaviour
    {
        [SerializeField] private Image image = default;
        [SerializeField] private Image imageOverlay = default;
        /// <summary>
        /// Alpha that ResetOverlay restores on the overlay at each Init; the pulse loop later
        /// overwrites it.
        /// </summary>
        [Range(0,1),SerializeField] private float opacityOverlay = default;
        [SerializeField] Image rewardIcon = default;
        [SerializeField] TextMeshProUGUI label = default;
        /// <summary>
        /// Extra radial distance added to the visual's icon offset when the icon is placed.
        /// </summary>
        [SerializeField] float offsetIcon = 0;
        public Candidate Candidate { get; private set; }
        /// <summary>
        /// Angles are in degrees from the slice root's zero direction: MinAngle and MaxAngle bound
        /// the slice, and MedianAngle is its centre.
        /// </summary>
        public float MedianAngle { get; private set; }
        public float MinAngle { get; private set; }
        public float MaxAngle { get; private set; }

        private WheelOfFortuneVisualData Visual = default;
        private Coroutine FadeInOutCoroutine = null;
        /// <summary>
        /// Remembers the last overlay state, so the haptic fires only on an off-to-on change.
        /// </summary>
        private bool OnFocus = default;

        public void Init(Candidate _candidate, float _pieAmount, int _startingDegree, WheelOfFortuneVisualData _visual, int _index)
        {
            Candidate = _candidate;
            // Visual must be set before InitTransform, because UpdateTransformPositionOnSlice
            // reads its icon offset and depends on the MedianAngle that InitTransform computes
            // first.
            Visual = _visual;
            InitTransform(_pieAmount, _startingDegree, _visual, _index);
            InitContent(_candidate);

            SwitchOverlayState(false);
            ResetOverlay();
        }

        public void InitTransform(float _pieAmount, int _startingDegree, WheelOfFortuneVisualData _visual, int _index)
        {
            // Slice Shape
            image.fillAmount = _pieAmount;
            imageOverlay.fillAmount = _pieAmount;
            // Colours cycle through the palette by index; with three colours, slice 4 takes colour
            // 1.
            image.color = _visual.sliceColor[_index % _visual.sliceColor.Length];

            // Position
            var __targetAngle = 360 * _pieAmount / 2;
            // Example: a pie amount of 0.25 starting at 90 gives MinAngle 90, MaxAngle 180 and
            // MedianAngle 135, since half of the 90-degree span is added to the start.
            MinAngle = _startingDegree;
            MaxAngle = _startingDegree + 360 * _pieAmount;
            MedianAngle = _startingDegree + __targetAngle;
            var __x = Mathf.Cos(Mathf.Deg2Rad * MedianAngle);
            var __y = Mathf.Sin(Mathf.Deg2Rad * MedianAngle);
            // The slice root is pushed outward along its median by sliceOffset, which opens gaps
            // between slices, and is then rotated by its start angle.
            transform.localPosition = new Vector3(__x * _visual.sliceOffset, __y * _visual.sliceOffset, 0);
            transform.localRotation = Quaternion.Euler(0, 0, _startingDegree);

            // Icon
            UpdateTransformPositionOnSlice(rewardIcon.transform, offsetIcon);
            // Icon and label get a world rotation of MedianAngle - 90, so their up axis points
            // outward from the wheel centre along the median.
            rewardIcon.transform.rotation = Quaternion.Euler(0, 0, MedianAngle - 90);

            // Text
            label.transform.position = new Vector3(__x * _visual.sliceTextsOffset, __y * _visual.sliceTextsOffset, 0) + transform.position;
            label.transform.rotation = Quaternion.Euler(0, 0, MedianAngle - 90);
        }

        private void InitContent(Candidate _candidate)
        {
            // Pack lookup by candidate id; with no pack, the slice shows a white background, no
            // icon sprite and the NA label.
            Pack __pack = ItemManager.Instance.GetPack(_candidate.id);
            
            if(__pack != null)
            {
                rewardIcon.sprite = __pack.image;
                rewardIcon.color = __pack.color;

                // A single content of amount 1 shows only an enlarged 150 by 150 icon with no
                // text, a single content with a larger amount shows that amount, and several
                // contents show the pack name.
                if(__pack.contents.Count == 1)
                {
                    if(__pack.contents[0].amount == 1)
                    {
                        label.text = "";
                        UpdateTransformPositionOnSlice(rewardIcon.transform, offsetIcon);
                        rewardIcon.rectTransform.sizeDelta = new Vector2(150,150);
                    }
                    else
                    {
                        label.text = $"{__pack.contents[0].amount}";
                    }
                }
                else
                {
                    label.text = __pack.packName;
                }
            }
            else
            {
                image.color = Color.white;
                rewardIcon.sprite = default;
                label.text = "NA";
            }
        }

        private void UpdateTransformPositionOnSlice(Transform _transform, float _offset = 0f)
        {
            var __x = Mathf.Cos(Mathf.Deg2Rad * MedianAngle);
            var __y = Mathf.Sin(Mathf.Deg2Rad * MedianAngle);
            // Places the transform in world space, relative to the slice root's world position,
            // along the median at the icon offset plus the given extra distance.
            _transform.position = new Vector3(__x * (Visual.sliceIconsOffset + _offset), __y * (Visual.sliceIconsOffset + _offset), 0) + transform.position;
        }
        
        public void SwitchOverlayState(bool _state)
        {
            imageOverlay.enabled = _state;

            // Overlay visibility follows every call, but the focus flag and haptic change only on
            // transitions, so repeated per-tick calls with the same value do nothing more.
            if(OnFocus != _state)
            {
                OnFocus = _state;

                if(OnFocus)
                {
                    HapticHelper.LightImpact();
                }
            }
        }

        private void ResetOverlay()
        {
            var __color = imageOverlay.color;
            __color.a = opacityOverlay;
            imageOverlay.color = __color;
        }

        public void StartFadeInOut()
        {
            // Stopping any running pulse first keeps a single coroutine writing the overlay alpha.
            if(FadeInOutCoroutine != null)
            {
                StopCoroutine(FadeInOutCoroutine);
            }

            FadeInOutCoroutine = StartCoroutine(FadeInOut());
        }
        private IEnumerator FadeInOut()
        {
            while (true)
            {
                var __color = imageOverlay.color;
                // Alpha follows |sin(2t)| scaled into 0..0.4, so it peaks every half pi seconds,
                // about 1.57 s.
                __color.a = Mathf.Abs(Mathf.Sin(Time.time * 2)) * 0.4f;
                imageOverlay.color = __color;

                yield return null;
            }
        }
    }
}
