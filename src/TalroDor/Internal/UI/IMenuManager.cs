/*
 * Persistent UI hub that keeps a single live instance across scene loads. Static wrappers forward
 * to virtual instance methods, so subclasses can override the behaviour. Awake destroys
 * duplicates; otherwise DOAwake resets time scales, loads the best score and diamond count from
 * PlayerPrefs, prepares the panels and the floating-score pool, and subscribes to scene loads.
 * Scores live in shared GlobalInt assets: OnAddPoint raises the score, success or game over saves
 * a new best, and game over also clears the score. Combo and congratulation messages share one
 * TextMeshPro label, and progression and bonus-level calls are relayed through serialized
 * UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;
using TalroDor.Internal.Settings.UI;

namespace TalroDor.Internal.UI
{
    public class IMenuManager : MonoBehaviour
    {
        public MenuManagerSettings settings;

        /// <summary>
        /// Filled with buttonStartGO in Awake, so anything reading this shared asset gets the
        /// surviving manager's start button.
        /// </summary>
        [SerializeField]
        private GlobalGameObject buttonStartSOGO;
        [SerializeField]
        private GameObject buttonStartGO;

        [SerializeField]
        private List<CanvasGroup> canvasGroupsToHideAtAwake;

        public UnityEvent doOnStart;

        public OnScoreUpdated onScoreUpdated;
        public OnBestScoreUpdated onBestScoreUpdated;

        public IncrementProgressionVoidEvent incrementProgressionVoidEvent;
        public IncrementProgressionBoolEvent incrementProgressionBoolEvent;
        public IncrementProgressionFloatEvent incrementProgressionFloatEvent;
        public ForceProgressionEvent forceProgressionEvent;
        public ForceProgressionIntEvent forceProgressionIntEvent;

        [SerializeField]
        private GlobalInt score;
        [SerializeField]
        private GlobalInt bestScore;
        [SerializeField]
        private GlobalVector3 textScorePosition;
        [SerializeField]
        private GlobalGameObject uiCam;
        [SerializeField]
        private GlobalBool useLevelSelectionUI;

        [SerializeField]
        public Camera UI_CAM;
        /// <summary>
        /// PlayerPrefs key that DOAwake reads and _SaveLastScore writes.
        /// </summary>
        const string BEST_SCORE = "BEST_SCORE";

        [SerializeField]
        private ContinueScreen _continueScreen;
        /// <summary>
        /// Like every static member here, this reads instance, which is set only at the end of
        /// DOAwake; calling it earlier throws a NullReferenceException.
        /// </summary>
        public static ContinueScreen continueScreen { get { return instance._continueScreen; } }

        [SerializeField]
        private UIConfettis uiConfettis;
        [SerializeField]
        private GameObject uiPanelInGame;
        [SerializeField]
        private UIPanelSuccess uiPanelSuccess;
        [SerializeField]
        private UIPanelGameOver uiPanelGameOver;
        [SerializeField]
        private StarsPanel starPanelInGame;
        [SerializeField]
        private PanelMunition panelMunition;

        public static void InitMunitionPanel(int count) { instance.panelMunition.Init(count); }

        public static void UseOneMunition() { instance.panelMunition.DOUseOneMunition(); }
        public static bool CanUseMunition() { return instance.panelMunition.canUseMunition; }

        /// <summary>
        /// Gates every star call; when it is off, those calls do nothing.
        /// </summary>
        [SerializeField] GlobalBool useStarPanel;

        [SerializeField] private Canvas canvas;
        private Camera cam;

        private ITextScoreInGame textScoreInGameUIPrefab;
        [SerializeField]
        private bool canSpawnTextScoreInGameUIPrefab;

        [SerializeField]
        private CanvasGroup menuManagerCanvasGroup;
        [SerializeField]
        private CanvasGroup gameModeSelectionCanvasGroup;

        [SerializeField]
        private TextMeshProUGUI textDiamond;
        [SerializeField]
        private int diamondCount = 0;

        [SerializeField]
        private TextMeshProUGUI textComboCount;

        public RectTransform rectTransform;

        public virtual void _ShowStars()
        {
            if (useStarPanel.value)
                starPanelInGame.Show();
        }

        public static void ShowStars() { instance._ShowStars(); }
        /// <summary>
        /// Each loop step adds half a star. For count 1.5, i takes 0, 0.5 and 1.0, giving three
        /// halves. A fractional remainder rounds up to the next half: 1.2 also gives three halves.
        /// Zero or a negative count adds nothing.
        /// </summary>
        public static void AddStars(float count)
        {
            if (instance.useStarPanel.value)
                for (float i = 0; i < count; i += 0.5f)
                    instance.starPanelInGame.Add1Half();
        }
        public static void Add1HalfStar()
        {
            if (instance.useStarPanel)
                instance.starPanelInGame.Add1Half();
        }

        /// <summary>
        /// Mirrors AddStars with the same half-star stepping: 1.5 removes three halves, and 0
        /// removes none.
        /// </summary>
        public static void RemoveStars(float count)
        {
            if (instance.useStarPanel)
                for (float i = 0; i < count; i += 0.5f)
                    instance.starPanelInGame.Remove1Half();
        }
        public static void Remove1HalfStar()
        {
            if (instance.useStarPanel)
                instance.starPanelInGame.Remove1Half();
        }

        public static void ForceHideStars()
        {
            if (instance.useStarPanel)
                instance.starPanelInGame.ForceHide();
        }
        public static void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess) { instance.uiPanelGameOver.ShowPopupContinue(onRewardedVideoSuccess); }

        public static Canvas CANVAS { get { return instance.canvas; } }

        /// <summary>
        /// Takes an instance from the prefab's pool and initialises it with the text and screen
        /// position. textScoreInGameUIPrefab is null when the settings supply no prefab, so callers
        /// must check canSpawnTextScoreInGameUIPrefab first, as OnAddPoint does.
        /// </summary>
        public virtual ITextScoreInGame _SpawnTextInGameUI(string text, Vector3 screenPosition)
        {
            return textScoreInGameUIPrefab.GetPooledInstance<ITextScoreInGame>().INIT(text, screenPosition);
        }

        public static ITextScoreInGame SpawnTextInGameUI(string text, Vector3 screenPosition) { return instance._SpawnTextInGameUI(text, screenPosition); }

        /// <summary>
        /// The pool is parented to this transform, which survives scene loads through
        /// DontDestroyOnLoad.
        /// </summary>
        void InitUIPool()
        {
            if (canSpawnTextScoreInGameUIPrefab)
                textScoreInGameUIPrefab.InitPool(transform);
        }

        /// <summary>
        /// Runs on every scene load, so floating texts spawned in the previous scene go back to the
        /// pool.
        /// </summary>
        void DespawnUIPool()
        {
            if (canSpawnTextScoreInGameUIPrefab)
                textScoreInGameUIPrefab.DespawnAll();
        }

        public void OnGameManagerStarted()
        {
            uiConfettis.Hide();
        }

        /// <summary>
        /// On success, OnSuccess saves a possible new best and confetti is shown. On failure,
        /// OnGameOver saves the best and then clears the score.
        /// </summary>
        public void OnLevelCompleted(int currentLevel, bool levelCompleted, int score)
        {
            if (levelCompleted)
            {
                OnSuccess(currentLevel);
                uiConfettis.Show();
            }
            else
                OnGameOver(currentLevel);
        }

        /// <summary>
        /// Assigned at the end of DOAwake; every static wrapper dereferences it.
        /// </summary>
        private static IMenuManager instance;

        /// <summary>
        /// Passed to DOTween's SetUpdate. When true, the label tweens run on unscaled time and keep
        /// animating even when Time.timeScale is 0.
        /// </summary>
        [SerializeField]
        bool dotweenIndependantTimeScale = true;

        public static void Add1Diamond() { instance._Add1Diamond(); }
        /// <summary>
        /// Increments the count, shows it and writes it to PlayerPrefs on every call. The scale is
        /// reset to 1 after killing the old tween, so rapid calls do not compound: each call pulses
        /// 1 → 1.1 → 1 over 0.3 s through the two yoyo loops.
        /// </summary>
        public virtual void _Add1Diamond()
        {
            instance.diamondCount++;

            instance.textDiamond.SetText(instance.diamondCount.ToString());
            PlayerPrefs.SetInt("DIAMOND_COUNT", instance.diamondCount);

            instance.textDiamond.DOKill();
            instance.textDiamond.transform.localScale = Vector3.one;
            instance.textDiamond.transform.DOScale(1.1f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }

        private void Awake()
        {
            print("IMenuManager Awake");

            UnityEngine.CrashReportHandler.CrashReportHandler.SetUserMetadata(this.name, "Awake");

            // A second manager that arrives with a newly loaded scene destroys itself, which
            // leaves the persistent one in charge.
            if (instance != null && instance != this)
                GameObject.Destroy(gameObject);
            else
            {
                this.buttonStartSOGO.value = buttonStartGO;

                DOAwake();
            }
        }

        public void DOAwake()
        {
            if (isAwake)
                return;

            // Clears any pause or slow motion left over from earlier play before the UI starts.
            Time.timeScale = 1;
            DOTween.timeScale = 1;

            // The menu canvas stays invisible until OnSceneLoaded or Start sets the alpha back to
            // 1.
            menuManagerCanvasGroup.alpha = 0;

            rectTransform = transform.rectTransform();
            uiCam.value = UI_CAM.gameObject;

            bestScore.value = PlayerPrefs.GetInt(BEST_SCORE, 0);
            score.value = 0;

            textScoreInGameUIPrefab = settings.textScoreInGameUiPrefab;
            // A Unity object converts to false when it is unassigned. The resulting flag guards
            // pool creation, despawning and floating-score spawning alike.
            if (textScoreInGameUIPrefab)
                canSpawnTextScoreInGameUIPrefab = true;
            else
                canSpawnTextScoreInGameUIPrefab = false;

            textComboCount.gameObject.SetActive(false);

            // The panel objects and components are switched on here, while only their containers
            // are hidden. The panels therefore stay active until a result is shown.
            uiPanelInGame.SetActive(true);
            uiPanelSuccess.gameObject.SetActive(true);
            uiPanelGameOver.gameObject.SetActive(true);

            uiPanelSuccess.enabled = true;
            uiPanelGameOver.enabled = true;

            uiPanelSuccess.container.Hide();
            uiPanelGameOver.container.Hide();

            // The manager persists and handles scene loads from here on. instance is assigned only
            // after this, so static calls made before DOAwake fail.
            SceneManager.sceneLoaded += OnSceneLoaded;
            DontDestroyOnLoad(gameObject);
            instance = this;

            InitUIPool();

            INIT();
        }

        /// <summary>
        /// Makes the canvas visible, caches the new scene's main camera and returns every pooled
        /// floating text.
        /// </summary>
        void OnSceneLoaded(Scene arg0, LoadSceneMode mode)
        {
            menuManagerCanvasGroup.alpha = 1;

            cam = Camera.main;

            DespawnUIPool();
        }

        public Progression progression;

        /// <summary>
        /// Only a true value triggers the doOnStart event.
        /// </summary>
        public virtual void OnGameStarted(bool started)
        {
            if (started)
                DO_ON_START();
        }

        /// <summary>
        /// Same routing as the three-argument overload, but without the confetti.
        /// </summary>
        public virtual void OnLevelCompleted(int level, bool success)
        {
            if (success)
                OnSuccess(level);
            else
                OnGameOver(level);
        }
        /// <summary>
        /// Runs from DOAwake and, once Start has subscribed SceneManagerOnSceneLoaded, again on
        /// every later scene load. It reloads the diamond count, hides the combo label by scaling
        /// it to zero and closes game-mode selection. When the flag is set, it also points the
        /// canvas at the scene's main camera.
        /// </summary>
        public virtual void INIT()
        {
            if (textNewBestScore)
                textNewBestScore.gameObject.SetActive(false);

            diamondCount = PlayerPrefs.GetInt("DIAMOND_COUNT", 0);
            textDiamond.SetText(diamondCount.ToString());

            textComboCount.transform.localScale = Vector3.zero;

            gameModeSelectionCanvasGroup.gameObject.SetActive(false);

            if (useSceneCamInsteadOfUICam.value == true)
                canvas.worldCamera = Camera.main;
        }
        [SerializeField]
        private GlobalBool useSceneCamInsteadOfUICam;

        public static void DOCongrats(string s) { instance._DOCongrats(s); }
        /// <summary>
        /// Existing tweens on the label and its transform are killed first, so a new message
        /// restarts from a known state. The scale grows 1 → 1.1 over 0.65 s. The alpha fades from
        /// 0.75 to 0 over 0.5 s after a 0.15 s delay, so it also ends at 0.65 s, and the completion
        /// callback then deactivates the label.
        /// </summary>
        public virtual void _DOCongrats(string s)
        {
            textComboCount.gameObject.SetActive(true);
            textComboCount.SetText(s);

            textComboCount.DOKill();
            textComboCount.transform.DOKill();
            textComboCount.transform.localScale = Vector3.one;
            textComboCount.alpha = 0.75f;
            textComboCount.transform.DOScale(1.1f, 0.65f).SetUpdate(dotweenIndependantTimeScale);
            textComboCount.DOFade(0, 0.5f).SetDelay(0.15f).SetUpdate(dotweenIndependantTimeScale).OnComplete(() =>
            {
                textComboCount.gameObject.SetActive(false);

                textComboCount.DOKill();
                textComboCount.transform.DOKill();
            });
        }

        public static void DOCongratsLONG(string s) { instance._DOCongratsLONG(s); }
        /// <summary>
        /// Longer version of _DOCongrats: full alpha, scale 1 → 1.25 over 2 s, and the fade runs
        /// from 1 s to 2 s, so the label disappears as the scale tween ends.
        /// </summary>
        public virtual void _DOCongratsLONG(string s)
        {
            textComboCount.gameObject.SetActive(true);
            textComboCount.SetText(s);

            textComboCount.DOKill();
            textComboCount.transform.DOKill();
            textComboCount.transform.localScale = Vector3.one;
            textComboCount.alpha = 1;
            textComboCount.transform.DOScale(1.25f, 2f).SetUpdate(dotweenIndependantTimeScale);
            textComboCount.DOFade(0, 1f).SetDelay(1f).SetUpdate(dotweenIndependantTimeScale).OnComplete(() =>
            {
                textComboCount.gameObject.SetActive(false);

                textComboCount.DOKill();
                textComboCount.transform.DOKill();
            });
        }

        public static void HideCongrats() { instance._HideCongrats(); }
        /// <summary>
        /// Fades from the current alpha to 0 over 0.15 s and then deactivates the label. The kills
        /// first stop any congrats fade or scale still running.
        /// </summary>
        public virtual void _HideCongrats()
        {
            textComboCount.DOKill();
            textComboCount.transform.DOKill();

            textComboCount.DOFade(0, 0.15f).SetUpdate(dotweenIndependantTimeScale).OnComplete(() =>
            {
                textComboCount.gameObject.SetActive(false);

                textComboCount.DOKill();
                textComboCount.transform.DOKill();
            });
        }


        public static void AnimTextComboCount(string s, int comboCount) { instance._AnimTextComboCount(s, comboCount); }
        /// <summary>
        /// A combo below 1 hides the label and exits. Otherwise the text is s followed by the
        /// count, so "x" and 3 give "x3", and the label pops from 1.25 back to 1 in 0.15 s. Only
        /// transform tweens are killed here, so an alpha fade already running on the label
        /// continues.
        /// </summary>
        public virtual void _AnimTextComboCount(string s, int comboCount)
        {
            if (comboCount < 1)
            {
                instance.textComboCount.gameObject.SetActive(false);
                return;
            }

            textComboCount.SetText(s + comboCount);

            textComboCount.transform.DOKill();
            textComboCount.transform.localScale = Vector3.one * 1.25f;
            textComboCount.transform.DOScale(1f, 0.15f).SetUpdate(instance.dotweenIndependantTimeScale);
        }

        public static void AnimOutTextComboCount(float duration, float delay) { instance._AnimOutTextComboCount(duration, delay); }
        /// <summary>
        /// Shrinks the label to zero over the given duration after the delay. It kills the earlier
        /// scale tweens first so they do not fight this one.
        /// </summary>
        public virtual void _AnimOutTextComboCount(float duration, float delay)
        {
            textComboCount.transform.DOKill();
            textComboCount.transform.DOScale(0, duration).SetDelay(delay).SetUpdate(dotweenIndependantTimeScale);
        }

        /// <summary>
        /// Subscribed in Start, so INIT runs again whenever a later scene loads.
        /// </summary>
        void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode arg1) { INIT(); }

        /// <summary>
        /// Both handlers are removed on disable and on destroy. Removing a delegate that was never
        /// added does nothing in C#, so a duplicate destroyed in Awake unsubscribes harmlessly.
        /// </summary>
        void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }
        void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }

        private bool isAwake;
        /// <summary>
        /// Outside play mode it returns early. Otherwise it shows the canvas, subscribes INIT to
        /// scene loads and hides the new-best label.
        /// </summary>
        public virtual void Start()
        {
            print("IMenuManager Start");

            UnityEngine.CrashReportHandler.CrashReportHandler.SetUserMetadata(this.name, "Start");

            if (!Application.isPlaying)
                return;

            menuManagerCanvasGroup.alpha = 1;

            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
            if (textNewBestScore)
                textNewBestScore.gameObject.SetActive(false);

            // Progression stays disabled until _ShowProgression enables it.
            instance.progression.IsEnabled = false;
        }

        public static int GetLastScore() { return instance._GetLastScore(); }
        public virtual int _GetLastScore()
        {
            return score.value;
        }
        public static int GetBestScore() { return instance._GetBestScore(); }
        public virtual int _GetBestScore()
        {
            return bestScore.value;
        }
        public static void SaveLastScore(bool isSuccess = false) { instance._SaveLastScore(isSuccess); }
        /// <summary>
        /// Only a strictly higher score counts. With best 10 and score 12, the best becomes 12, is
        /// saved to PlayerPrefs and onBestScoreUpdated receives 12. An equal or lower score changes
        /// nothing.
        /// </summary>
        public virtual void _SaveLastScore(bool isSuccess = false)
        {
            if (GetBestScore() < score.value)
            {
                bestScore.value = instance.score.value;
                PlayerPrefs.SetInt(BEST_SCORE, instance.score.value);

                onBestScoreUpdated.Invoke(instance.score.value);
            }
        }
        public static void ResetLastScore() { instance._ResetLastScore(); }
        public virtual void _ResetLastScore()
        {
            score.value = 0;
        }

        public static void OnSuccess(int level) { instance._OnSuccess(level); }
        public virtual void _OnSuccess(int level)
        {
            SaveLastScore(true);
        }

        public static void OnGameOver(int level = 1) { instance._OnGameOver(level); }
        /// <summary>
        /// The save must run before the reset; in the reverse order the run's score would already
        /// be 0 and a new best would be lost.
        /// </summary>
        public virtual void _OnGameOver(int level = 1)
        {
            SaveLastScore();

            ResetLastScore();
        }

        public static void ShowProgression(float meters, UnityAction callback) { instance._ShowProgression(meters, callback); }
        /// <summary>
        /// The previous cumulative score is stored before adding meters + 1, truncated to int. For
        /// example, 4.7 adds (int)5.7 = 5, and -0.5 adds (int)0.5 = 0. The progression bar is then
        /// enabled and filled, and it calls callback.
        /// </summary>
        public virtual void _ShowProgression(float meters, UnityAction callback)
        {
            SUtil.cumulatedScore_previous = SUtil.cumulatedScore;
            SUtil.cumulatedScore += (int)(meters + 1);
            progression.IsEnabled = true;
            progression.DOFill(callback);
        }

        public static void DOFadeOutProgression(float duration, float delay) { instance._DOFadeOutProgression(duration, delay); }
        /// <summary>
        /// Fades the progression's parent canvas group to transparent after the delay.
        /// </summary>
        public virtual void _DOFadeOutProgression(float duration, float delay)
        {
            progression.canvasGroupParent.DOFade(0f, duration).SetDelay(delay).SetUpdate(dotweenIndependantTimeScale);
        }

        /// <summary>
        /// When a prefab is configured, it first spawns a floating "+N" text at the shared score
        /// position. For example, 5 shows "+5". It then adds the points and invokes onScoreUpdated
        /// with the new total.
        /// </summary>
        public virtual void OnAddPoint(int pointToAdd)
        {
            if (canSpawnTextScoreInGameUIPrefab)
                SpawnTextInGameUI("+" + pointToAdd, textScorePosition.value);

            score.value += pointToAdd;

            onScoreUpdated.Invoke(score.value);
        }

        public static void ForceOnStart() { instance._ForceOnStart(); }
        public virtual void _ForceOnStart()
        {
            DO_ON_START();
        }

        [ContextMenu("DO ON START")]
        public virtual void DO_ON_START()
        {
            if (!Application.isPlaying)
                return;

            doOnStart.Invoke();
        }

        /// <summary>
        /// Concrete subclasses of the generic UnityEvent are marked serializable so the events can
        /// be set up in the inspector.
        /// </summary>
        [System.Serializable]
        public class OnScoreUpdated : UnityEvent<int> { }
        [System.Serializable]
        public class OnBestScoreUpdated : UnityEvent<int> { }

        [System.Serializable]
        public class IncrementProgressionVoidEvent : UnityEvent { }
        [System.Serializable]
        public class IncrementProgressionBoolEvent : UnityEvent<bool> { }
        [System.Serializable]
        public class IncrementProgressionFloatEvent : UnityEvent<float> { }
        [System.Serializable]
        public class ForceProgressionEvent : UnityEvent<float> { }
        [System.Serializable]
        public class ForceProgressionIntEvent : UnityEvent<int> { }
        /// <summary>
        /// A call with no arguments binds to this overload rather than the bool one with its
        /// default, because C# prefers the candidate that needs no default arguments filled in.
        /// </summary>
        public virtual void IncrementProgression()
        {
            incrementProgressionVoidEvent.Invoke();
        }
        public virtual void IncrementProgression(bool isPerfect = false)
        {
            incrementProgressionBoolEvent.Invoke(isPerfect);
        }
        public virtual void IncrementProgression(float pourcentToAdd)
        {
            incrementProgressionFloatEvent.Invoke(pourcentToAdd);
        }
        public virtual void ForceProgression(float currentProgression)
        {
            forceProgressionEvent.Invoke(currentProgression);
        }
        public virtual void ForceProgression(int currentProgressionInt)
        {
            forceProgressionIntEvent.Invoke(currentProgressionInt);
        }

        public InitProgressionEvent initProgressionEvent;
        [System.Serializable]
        public class InitProgressionEvent : UnityEvent<int, int> { }
        /// <summary>
        /// Relays the level and step count to listeners; steps defaults to 0.
        /// </summary>
        public virtual void Init(int currentLevel, int steps = 0)
        {
            initProgressionEvent.Invoke(currentLevel, steps);
        }

        public static void DOUIBonusLevelAnim()
        {
            instance._DOUIBonusLevelAnim();
        }
        public UIBonusLevelAnimEvent uiBonusLevelAnimEvent;
        [System.Serializable]
        public class UIBonusLevelAnimEvent : UnityEvent { }
        public virtual void _DOUIBonusLevelAnim()
        {
            uiBonusLevelAnimEvent.Invoke();
        }

        /// <summary>
        /// Optional label: INIT and Start null-check it before hiding it.
        /// </summary>
        public TextMeshProUGUI textNewBestScore;

        void OnApplicationQuit()
        {
            print("IMenuManager OnApplicationQuit");
        }
    }
}
