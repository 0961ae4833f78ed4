/*
 * Pages a horizontal row of equal-width screens by mouse or touch drag and snaps to a page on
 * release. Start can inset the reference view, then InitScreens sizes every screen to the computed
 * width. Update turns mouse presses into InputDown and InputUp and moves the panel while a drag is
 * past its threshold. InputUp picks the next, previous or current page from the drag distance.
 * SelectedIndex holds the current page, and onSnapStep fires when a scroll lands.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollPanelManager : MonoBehaviour
{
    #region Attributes
    /// <summary>
    /// Receives the page index when a scroll lands. This happens at the end of
    /// ScrollPanelCoroutine, or at once for instant scrolls. SkinPages uses it to light its dots.
    /// </summary>
    public delegate void OnSnapStep(int _StepIndex);
    public OnSnapStep onSnapStep;

    #region General components
    public int SelectedIndex { get; private set; }
    public int IndexCount => _screensTransforms.Length;
    #endregion

    #region Configs
    [Header("Configs")]
    public int m_AutoMoveSteps = 100;
    public float m_DPIDistPercentToScroll = .1f;
    public float m_EdgeScrolling = .2f;
    public float m_ReplacementDuration = .2f;
    public float m_ScrollReleaseSensibility = .75f;
    [SerializeField] private float m_ScrollMinimumMagnitude = 2f;
    #endregion

    #region Mobile Adaptation
    public bool m_AdaptToScreenSize;
    public float m_AdaptWidthRatio;
    public float m_AdaptHeightRatio;
    public float m_GridMinWidth;
    #endregion

    #region UI Elements
    [Header("UI Elements")]
    [Tooltip("Set a reference transform to adjust the size of the screen elements.")]
    [SerializeField] private RectTransform _SizeReferentView;
    [SerializeField] private RectTransform[] _screensTransforms;
    [SerializeField] private RectTransform _scrollPanelTransform;
    #endregion

    #region Internal
    /// <summary>
    /// m_CanScroll gates Update and becomes true only at the end of Start. _initialTouchDone is
    /// true from InputDown until InputUp or CancelDrag. _isDragging records that the drag passed
    /// its start threshold.
    /// </summary>
    private bool m_CanScroll;
    private bool _initialTouchDone;
    private bool _isDragging;
    /// <summary>
    /// Holds the UI button switched off during a drag, so releasing the pointer over it does not
    /// click it.
    /// </summary>
    private Button _disabledButton;
    private Vector2 _initialDragPos;
    #endregion
    #endregion

    #region Methods
    #region Initialization
    #region Unity Events
    private void Start()
    {
        if (m_AdaptToScreenSize)
        {
            var referenceWidth = _SizeReferentView.rect.width;
            if (referenceWidth >= m_GridMinWidth)
            {
                referenceWidth -= m_GridMinWidth;
                // With a 1200 wide view, m_GridMinWidth 400 and m_AdaptWidthRatio 0.5, the side
                // inset is (1 - 0.5) * 800 / 2 = 200.
                referenceWidth = (1 - m_AdaptWidthRatio) * referenceWidth / 2;
                var referenceHeight = _SizeReferentView.rect.height;
                // With height 800 and m_AdaptHeightRatio 0.8, this gives 0.2 * 800 / 2 = 80, so
                // offsetMin becomes (200, -80) and offsetMax becomes (-200, 80).
                referenceHeight = (1 - m_AdaptHeightRatio) * referenceHeight / 2;
                _SizeReferentView.offsetMin = new Vector2(referenceWidth, -referenceHeight);
                _SizeReferentView.offsetMax = new Vector2(-referenceWidth, referenceHeight);

                // The layout group's left padding takes the same side inset as the view.
                GetComponent<HorizontalLayoutGroup>().padding.left = Mathf.RoundToInt(referenceWidth);
            }
        }

        InitScreens();
        m_CanScroll = true;
        // Toggling the object runs OnDisable and OnEnable handlers on this object and its
        // children. OnDisable cancels any held drag and snaps the panel to SelectedIndex.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {

    }

    private void StopScroll()
    {
        // Toggles rather than clears m_CanScroll, so a second call turns scrolling back on.
        // InputUp ends any drag in progress.
        m_CanScroll = !m_CanScroll;
        InputUp();
    }
    #endregion

    public void InitScreens()
    {
        // Example: rect.width 1000, offsetMin.x 100 and offsetMax.x -100 give 800. The same
        // formula is repeated wherever the page width is needed.
        var screenWidth = _SizeReferentView.rect.width - _SizeReferentView.offsetMin.x + _SizeReferentView.offsetMax.x;
        for (int i = 0; i < _screensTransforms.Length; i++)
            _screensTransforms[i].sizeDelta = new Vector2(screenWidth, _SizeReferentView.rect.height);

        // Page i sits at x = -i * screenWidth, so the panel is placed back on the current page
        // after resizing.
        _scrollPanelTransform.anchoredPosition = new Vector2(-SelectedIndex * screenWidth, _scrollPanelTransform.anchoredPosition.y);
    }

    #endregion

    #region Input Control
    public void ScrollToInstant(int i)
    {
        // Instant moves jump the panel and raise onSnapStep in the same call.
        ScrollTo(i, false, true);
    }

    public void ScrollTo(int i)
    {
        // This is flagged as a button scroll. If a touch is held, only SelectedIndex changes, and
        // the release or cancel moves the panel to it.
        ScrollTo(i, true);
    }

    private void ScrollTo(int i, bool fromButton, bool Instant = false)
    {
        // Asking for the current page returns at once, so no onSnapStep is raised.
        if (SelectedIndex == i)
            return;

        // Out-of-range indexes are ignored and SelectedIndex stays unchanged.
        if (i >= 0 && i <= _screensTransforms.Length - 1)
        {
            var screenWidth = (_SizeReferentView.rect.width - _SizeReferentView.offsetMin.x + _SizeReferentView.offsetMax.x);

            if (Instant)
            {
                _scrollPanelTransform.anchoredPosition = new Vector2(-i * screenWidth, _scrollPanelTransform.anchoredPosition.y);
                onSnapStep?.Invoke(i);
            }
            else if (!fromButton || !_initialTouchDone)
            {
                // This animates from the current position. It runs for drag releases,
                // ChangeScrollIndex, and button scrolls made while no touch is held.
                StartCoroutine(ScrollPanelCoroutine(m_ReplacementDuration, -i * screenWidth));
            }
            // SelectedIndex is updated at once, before any animation ends, so the coroutine
            // reports the new page.
            SelectedIndex = i;
        }
    }

    /// <summary>
    /// Element chamado caso exista um input de click / toque em um dispositivo mobile
    /// </summary>
    public void InputDown()
    {
        // Only the first press is recorded until InputUp or CancelDrag clears _initialTouchDone.
        if (!_initialTouchDone)
        {
            _initialTouchDone = true;
            _isDragging = false;
            _initialDragPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Element chamado caso exista um input de soltura do click / toque em um dispositivo mobile
    /// </summary>
    public void InputUp()
    {
        if (_initialTouchDone)
        {
            _initialTouchDone = false;
            ActiveDisableButton(true);
            _disabledButton = null;

            // This is start minus current, so a positive x means the pointer moved left, toward
            // the next page.
            var magnitude = _initialDragPos - ((Vector2)Input.mousePosition);
            // Releases within 2 pixels of the press return here without starting a snap animation.
            if (magnitude.magnitude < m_ScrollMinimumMagnitude)
            {
                return;
            }

            var screenWidth = (_SizeReferentView.rect.width - _SizeReferentView.offsetMin.x + _SizeReferentView.offsetMax.x);
            // With Screen.width 1080 and sensibility 0.75, a leftward drag over 810 px advances a
            // page. A rightward drag over 810 px goes back. Anything less animates back to the
            // current page.
            if (SelectedIndex + 1 < _screensTransforms.Length && magnitude.x > m_ScrollReleaseSensibility * Screen.width)
                ScrollTo(SelectedIndex + 1, false);
            else if (SelectedIndex > 0 && magnitude.x < -m_ScrollReleaseSensibility * Screen.width)
                ScrollTo(SelectedIndex - 1, false);
            else
                StartCoroutine(ScrollPanelCoroutine(m_ReplacementDuration, -SelectedIndex * screenWidth));

        }
    }

    private void CancelDrag()
    {
        // Unlike InputUp, this snaps straight back to the current page, with no animation and no
        // onSnapStep.
        if (_initialTouchDone)
        {
            _initialTouchDone = false;
            ActiveDisableButton(true);
            _disabledButton = null;

            var screenWidth = (_SizeReferentView.rect.width - _SizeReferentView.offsetMin.x + _SizeReferentView.offsetMax.x);
            _scrollPanelTransform.anchoredPosition = new Vector2(-SelectedIndex * screenWidth, _scrollPanelTransform.anchoredPosition.y);
        }
    }


    private void OnDisable()
    {
        // ScrollTo returns at once here because the index equals SelectedIndex, so CancelDrag does
        // the snapping.
        ScrollTo(SelectedIndex, false);
        CancelDrag();
    }

    /// <summary>
    /// Mousetail modified to act as an emulated touch input for screen scroll
    /// </summary>
    public void Update()
    {
        // Scrolling stays off until Start has finished.
        if (!m_CanScroll)
            return;

        //estes dois métodos não acusam o emulador do unity porém trabalham re-direcionando um input de touch para o inputDown e inputUp
        if (Input.GetMouseButtonDown(0))
            InputDown();
        else if (Input.GetMouseButtonUp(0))
            InputUp();

        if (_initialTouchDone)
        {
            var magnitude = _initialDragPos - ((Vector2)Input.mousePosition);
            var x = magnitude.x;
            var screenWidth = (_SizeReferentView.rect.width - _SizeReferentView.offsetMin.x + _SizeReferentView.offsetMax.x);
            // This maps a pixel drag to panel units. With Screen.width 1080 and screenWidth 800, a
            // 270 px leftward drag gives 0.25 * 800 = 200, and the panel sits at -SelectedIndex *
            // 800 - 200.
            var velocity = (x / Screen.width) * screenWidth;
            // Before the drag starts it must exceed 10% of Screen.width (108 px at 1080). Once
            // dragging, any offset moves the panel.
            var min = _isDragging ? 0 : m_DPIDistPercentToScroll;
            if (magnitude.x > min * Screen.width)
            {
                _isDragging = true;
                if(EventSystem.current != null)
                {
                    var gameObject = EventSystem.current.currentSelectedGameObject;
                    if (gameObject != null)
                    {
                        // The currently selected interactable button has its component disabled
                        // for the drag. A button disabled earlier is re-enabled before it is
                        // replaced.
                        var button = gameObject.GetComponent<Button>();
                        if (button != null && button.interactable)
                        {
                            ActiveDisableButton(true);
                            _disabledButton = button;
                            ActiveDisableButton(false);
                        }
                    }
                }

                // Dragging past the last page moves only m_EdgeScrolling (0.2) as far, which gives
                // a resisting overscroll.
                if (SelectedIndex == _screensTransforms.Length - 1)
                    velocity *= m_EdgeScrolling;

                _scrollPanelTransform.anchoredPosition = new Vector2(-SelectedIndex * screenWidth - velocity, _scrollPanelTransform.anchoredPosition.y);
            }
            else if (magnitude.x < -min * Screen.width)
            {
                _isDragging = true;
                if (EventSystem.current != null)
                {
                    var gameObject = EventSystem.current.currentSelectedGameObject;
                    if (gameObject != null)
                    {
                        var button = gameObject.GetComponent<Button>();
                        if (button != null && button.interactable)
                        {
                            ActiveDisableButton(true);
                            _disabledButton = button;
                            ActiveDisableButton(false);
                        }
                    }
                }

                // This mirrors the last-page case for dragging right past the first page.
                if (SelectedIndex == 0)
                    velocity *= m_EdgeScrolling;

                _scrollPanelTransform.anchoredPosition = new Vector2(-SelectedIndex * screenWidth - velocity, _scrollPanelTransform.anchoredPosition.y);
            }
        }
    }

    private void ActiveDisableButton(bool enable)
    {
        // This switches the Button behaviour's enabled flag rather than interactable, so the
        // button's look does not change.
        if(_disabledButton != null)
        {
            _disabledButton.enabled = enable;
        }
    }
    #endregion

    #region Coroutines
    private IEnumerator ScrollPanelCoroutine(float duration, float destinationX)
    {

        // With duration 0.2 and 100 steps per second, this gives floor(20) = 20 steps of 0.01 s.
        // If duration * m_AutoMoveSteps is below 1, no steps run and onSnapStep fires at once.
        int steps = Mathf.FloorToInt(duration * m_AutoMoveSteps);
        float stepDuration = 1f / m_AutoMoveSteps;
        for (int i = 0; i < steps; ++i)
        {
            var ratio = ((float)i) / ((float)steps);
            // Each lerp starts from the current position with ratio 0, 1/20 up to 19/20. Early
            // steps cover most of the distance and later ones slow down, and ratio stays below 1.
            var x = Mathf.Lerp(_scrollPanelTransform.anchoredPosition.x, destinationX, ratio);

            _scrollPanelTransform.anchoredPosition = new Vector2(x, _scrollPanelTransform.anchoredPosition.y);
            yield return new WaitForSeconds(stepDuration);
        }

        if (onSnapStep != null)
        {
            // This reports SelectedIndex at the end, not destinationX, so a newer ScrollTo during
            // the animation is what gets reported.
            onSnapStep(SelectedIndex);
        }
    }

    #endregion

    #region Getter & Setter
    /// <summary>
    /// Troca o índice selecionado.
    /// Caso <param name="_Increase"/> seja true, acrescenta +1 ao indice atual.
    /// <br></br>
    /// Caso <param name="_Increase"/> seja false, decresce -1 ao indice atual.
    /// </summary>
    /// <param name="_Increase"></param>
    public void ChangeScrollIndex(bool _Increase)
    {
        // ScrollTo's range check ignores steps past either end, and fromButton false means the
        // move always animates.
        if (_Increase)
            ScrollTo(SelectedIndex + 1, false);
        else
            ScrollTo(SelectedIndex - 1, false);
    }
    #endregion
    #endregion
}
