/*
 * Persistent reward hub: it opens and closes the daily challenge, daily reward, wheel, chest room,
 * shop and end-of-level panels, hiding the left button grid while a panel is open and showing it
 * again afterwards. Static entry points all go through the lazily found instance, so callers never
 * hold a reference. The diamond count lives in a field that is written to PlayerPrefs at lifecycle
 * hooks, while the coin count reads and writes PlayerPrefs directly. Diamonds and coins come from
 * pools and fly toward an icon, and only the last one spawned carries the completion callback.
 * Awake loads counts and hides everything, then Start, one frame later, destroys or enables parts
 * based on the ABTestHandler flags.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace AlleRen.Reward
{
    public class RewardManager : MonoBehaviour
    {
        [SerializeField] private GridLeftButtonCanvasReward gridLeftButtonCanvasReward;
        [SerializeField] private DailyChallengeManager dailyChallengeManager;
        [SerializeField] private DailyRewardsInterface dailyRewardsInterface;
        [SerializeField] private WheelOfFortune wheelOfFortune;
        [SerializeField] private ShopManager shopManager;
        /// <summary>
        /// Most static methods check these references with Unity's null test before using them,
        /// because ActivateMonetCanvases may destroy some of their objects.
        /// </summary>
        [SerializeField] private PanelEndReward PanelEndReward;
        public bool keepDiamondsWithGameOver = true;
        public int diamondPreloadCount = 20;
        public float diamondsIncrementDelay = 0.000000005f;
        public float diamondsWaitDelay = 0.0000001f;
        public float diamondsMoveDuration = 0.3f;
        public float diamondScaleStart = 1;
        public float diamondScaleEnd = 0.5f;
        public Haptic diamondHaptic = Haptic.LIGHT;
        public bool keepCoinsWithGameOver = true;
        public int coinPreloadCount = 20;
        /// <summary>
        /// Header only groups the Inspector. coinSpawnRadius is the world-space radius of the
        /// circle that ShowCoins(int, ...) scatters coins in.
        /// </summary>
        [Header("Animation parameters")] public float coinSpawnRadius = 4f;
        public float coinRotationSpeed = -7f;
        public float coinSpawnDuration = 0.5f;
        public float coinIncrementDelay = 0.01f;
        public float coinWaitDuration = 0.5f;
        public float coinMoveDuration = 0.5f;
        public float coinScaleStart = 1;
        public float coinScaleEnd = 1;
        public Haptic coinHaptic = Haptic.LIGHT;
        /// <summary>
        /// Passed to DOTween's SetUpdate for the "+N" text tweens, so when true they keep running
        /// while Time.timeScale is slowed or zero.
        /// </summary>
        public bool dotweenIndependantTimeScale = true;

        /// <summary>
        /// Only hides the end panel. The instance method OnGameStarted is the one that closes every
        /// reward panel.
        /// </summary>
        public static void OnGameStart()
        {
            if (instance.PanelEndReward)
            {
                instance.PanelEndReward.Hide();
            }
        }

        /// <summary>
        /// The panel appears 1.5 s later; the trailing true makes that delay ignore Time.timeScale.
        /// The early return hands the callback to the manager so it does not run twice. Without a
        /// manager the callback runs at once, so the caller's flow still continues.
        /// </summary>
        public static void ShowDailyChallenge(System.Action callback, float duration = 0.15f)
        {
            if (instance.dailyChallengeManager)
            {
                DOVirtual.DelayedCall(1.5f, () => { instance.dailyChallengeManager.SHOW(callback, duration); }, true);
                return;
            }
            callback?.Invoke();
        }

        /// <summary>
        /// Same fallback as ShowDailyChallenge: with no panel the callback fires immediately,
        /// otherwise the panel becomes responsible for it.
        /// </summary>
        public static void ShowPanelEndReward(int coinToOffer, Vector3 playerPosition, System.Action callback)
        {
            if (instance.PanelEndReward)
            {
                instance.PanelEndReward.SHOW(coinToOffer, playerPosition, callback, 0.15f);
                return;
            }
            callback?.Invoke();
        }

        public static void HidePanelEndReward()
        {
            if (instance.PanelEndReward)
            {
                instance.PanelEndReward.Hide();
            }
        }


        OnSetSkin _onSetSkin;
        /// <summary>
        /// Static front for the instance field. Reading it can trigger the FindObjectOfType lookup
        /// in instance.
        /// </summary>
        public static OnSetSkin onSetSkin
        {
            get { return instance._onSetSkin; }
            set { instance._onSetSkin = value; }
        }

        /// <summary>
        /// Carries a PlayerSkin and two bools to listeners; Serializable lets the subclass appear
        /// in the Inspector.
        /// </summary>
        [System.Serializable]
        public class OnSetSkin : UnityEvent<PlayerSkin, bool, bool>
        {
        }

        OnOpenShop _onOpenShop;
        public static OnOpenShop onOpenShop
        {
            get { return instance._onOpenShop; }
            set { instance._onOpenShop = value; }
        }
        [System.Serializable]
        public class OnOpenShop : UnityEvent
        {
        }

        OnCloseShop _onCloseShop;
        public static OnCloseShop onCloseShop
        {
            get { return instance._onCloseShop; }
            set { instance._onCloseShop = value; }
        }
        [System.Serializable]
        public class OnCloseShop : UnityEvent
        {
        }

        /// <summary>
        /// Like the other event fields, the value assigned in the Inspector is replaced by a new
        /// empty event in InitUnityEvents on first Awake.
        /// </summary>
        public OnRotateWheelOfFortuneDone _onRotateWheelOfFortuneDone;
        public static OnRotateWheelOfFortuneDone onRotateWheelOfFortuneDone
        {
            get { return instance._onRotateWheelOfFortuneDone; }
            set { instance._onRotateWheelOfFortuneDone = value; }
        }

        public class OnRotateWheelOfFortuneDone : UnityEvent
        {
        }

        /// <summary>
        /// A static guard, so it survives scene loads for as long as the app runs. It stops a
        /// second manager from recreating the events and from stacking another sceneLoaded handler.
        /// </summary>
        static bool unityEventInit = false;

        /// <summary>
        /// Creates all four events once, then clears their runtime listeners on every scene load.
        /// Subscribers must therefore re-register after each load.
        /// </summary>
        static void InitUnityEvents()
        {
            if (unityEventInit) return;

            unityEventInit = true;

            onRotateWheelOfFortuneDone = new OnRotateWheelOfFortuneDone();
            onOpenShop = new OnOpenShop();
            onCloseShop = new OnCloseShop();
            onSetSkin = new OnSetSkin();


            SceneManager.sceneLoaded += (Scene arg0, LoadSceneMode mode) => { ResetUnityEvents(); };
        }

        /// <summary>
        /// RemoveAllListeners drops only listeners added from code, so persistent listeners wired
        /// in the Inspector are kept.
        /// </summary>
        static void ResetUnityEvents()
        {
            onRotateWheelOfFortuneDone.RemoveAllListeners();
            onOpenShop.RemoveAllListeners();
            onCloseShop.RemoveAllListeners();
            onSetSkin.RemoveAllListeners();
        }

        [Header("Diamonds")] public TextMeshProUGUI textDiamond;
        public ChestRoomManager chestRoomManager;
        public ChessRoomGridKeyTopLeftCorner chessRoomGridKeyTopLeftCorner;

        /// <summary>
        /// The serialized value is overwritten from the "DIAMOND_COUNT" PlayerPrefs key in DOAwake.
        /// </summary>
        [SerializeField] int _diamondCount;
        public int diamondCount
        {
            get
            {
                return _diamondCount;
            }

            // Refreshes the shop and the label but does not save. Saving happens in the lifecycle
            // hooks at the end of the class and in ShowDiamonds.
            set
            {
                _diamondCount = value;
                shopManager.Call();
                textDiamond.SetText(value.ToString());
            }
        }
        public GameObject diamondUIPrefab;
        public Transform diamondsDestination;
        public RectTransform diamondsContainer;
        public TextMeshProUGUI textDiamondsCount;
        public Material diamondMaterial;
        [Header("Animation parameters")] public float diamondsSpawnDelay = 0f;
        /// <summary>
        /// UI-space radius for ShowDiamonds, scaled by its radius argument. For example, radius 0.5
        /// gives spawn points at most 300 units from the container centre.
        /// </summary>
        private float diamondsSpawnRadius = 600;
        /// <summary>
        /// Delay in seconds before the "+N" text starts scaling in.
        /// </summary>
        private float diamondsCountTextDelay = 0.5f;

        public static void DespawnAll()
        {
        }

        #region LeftButtonsCanvasGroupOpenethod4When_wheel_gift_shop
        /// <summary>
        /// Hides by CanvasGroup instead of SetActive, so the object stays active. The object must
        /// carry a CanvasGroup.
        /// </summary>
        private static void DisbleButtonCanvasGroup(GameObject go, bool _enabled)
        {
            if (go)
            {
                CanvasGroup cg = go.GetComponent<CanvasGroup>();
                cg.alpha = _enabled ? 1 : 0;
                cg.blocksRaycasts = _enabled; 
                cg.interactable = _enabled;
            }
        }

        /// <summary>
        /// Below level 2 the grid is forced hidden and nothing else runs; for example, currentLevel
        /// 1 goes straight to DisableButtons. Otherwise the grid is activated, gift and wheel are
        /// shown unless justShop is set, the shop button is always shown, and the whole group fades
        /// from alpha 0 to 1 over 0.3 s. If the instance or grid is missing it silently does
        /// nothing.
        /// </summary>
        public static void ActivateButtons(bool justShop = false)
        {
            if(GlobalVariables.currentLevel < 2)
            {
                DisableButtons(true);
                return;
            }
            if(instance && instance.gridLeftButtonCanvasReward && instance.gridLeftButtonCanvasReward.canvasGroup)
            {
                instance.gridLeftButtonCanvasReward.gameObject.SetActive(true);

                if(justShop)
                {
                    instance.gridLeftButtonCanvasReward.buttonGift.gameObject.SetActive(false);
                    instance.gridLeftButtonCanvasReward.buttonGift.SetCanvasGroupVisibility(false);
                    instance.gridLeftButtonCanvasReward.buttonWheelOfFortune.gameObject.SetActive(false);
                    instance.gridLeftButtonCanvasReward.buttonWheelOfFortune.SetCanvasGroupVisibility(false);
                }
                else
                {
                    instance.gridLeftButtonCanvasReward.buttonGift.SetCanvasGroupVisibility(true);
                    instance.gridLeftButtonCanvasReward.buttonGift.gameObject.SetActive(true);
                    instance.gridLeftButtonCanvasReward.buttonWheelOfFortune.SetCanvasGroupVisibility(true);
                    instance.gridLeftButtonCanvasReward.buttonWheelOfFortune.gameObject.SetActive(true);
                }
                instance.gridLeftButtonCanvasReward.buttonshop.SetCanvasGroupVisibility(true);
                instance.gridLeftButtonCanvasReward.buttonshop.gameObject.SetActive(true);

                    // The group is made interactable before the fade starts, so buttons respond
                    // while still fading in. The OnComplete sets the flags again once the fade
                    // ends.
                    SloMoUtils.Enable(instance.gridLeftButtonCanvasReward.canvasGroup);
                    instance.gridLeftButtonCanvasReward.canvasGroup.alpha = 0f;
                    instance.gridLeftButtonCanvasReward.canvasGroup.interactable = true;
                    instance.gridLeftButtonCanvasReward.canvasGroup.blocksRaycasts = true;

                instance.gridLeftButtonCanvasReward.canvasGroup.DOFade(1f, 0.3f).OnComplete(() => { instance.gridLeftButtonCanvasReward.canvasGroup.interactable = true; instance.gridLeftButtonCanvasReward.canvasGroup.blocksRaycasts = true; });

                

            }
        }

        /// <summary>
        /// Deactivates the grid object and passes its CanvasGroup to SloMoUtils.Disable.
        /// </summary>
        public static void DisableButtons(bool justHide = true)
        {
            if (instance && instance.gridLeftButtonCanvasReward && instance.gridLeftButtonCanvasReward.canvasGroup)
            {
                instance.gridLeftButtonCanvasReward.gameObject.SetActive(false);

                SloMoUtils.Disable(instance.gridLeftButtonCanvasReward.canvasGroup);
            }
        }
        #endregion

        /// <summary>
        /// Runs one frame after Awake. If none of the three flags is set, the whole manager is
        /// destroyed. TRAINTAXI removes the wheel, gift, daily rewards and daily challenge, and it
        /// wins over the other flags because of the else-if. FUNRACE without FLIPMAN removes the
        /// chest room, the key corner, the wheel, gift and daily rewards. FLIPMAN alone destroys
        /// nothing. The surviving panels are then activated.
        /// </summary>
        private void ActivateMonetCanvases  ()
        {
            if (TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_TRAINTAXI ||
                TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FLIPMAN || TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
            {

                if (TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_TRAINTAXI)
                {

                    Destroy(gridLeftButtonCanvasReward.buttonWheelOfFortune.gameObject);

                    Destroy(wheelOfFortune.gameObject);

                    Destroy(gridLeftButtonCanvasReward.buttonGift.gameObject);
                    Destroy(dailyRewardsInterface.gameObject);
                    Destroy(dailyChallengeManager.gameObject);
                }
                else if (!TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FLIPMAN && TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
                {
                    Destroy(chestRoomManager.gameObject);
                    Destroy(chessRoomGridKeyTopLeftCorner.gameObject);
                    Destroy(gridLeftButtonCanvasReward.buttonWheelOfFortune.gameObject);

                   
                    Destroy(wheelOfFortune.gameObject);

                    Destroy(gridLeftButtonCanvasReward.buttonGift.gameObject);
                    Destroy(dailyRewardsInterface.gameObject);

                }
                if (dailyRewardsInterface)
                    dailyRewardsInterface.gameObject.SetActive(true);
                if (wheelOfFortune)
                    wheelOfFortune.gameObject.SetActive(true);
                if (chestRoomManager)
                    chestRoomManager.gameObject.SetActive(true);
                shopManager.gameObject.SetActive(true);
                PanelEndReward.gameObject.SetActive(true);
            }
            else
            {
                Destroy(gameObject);
            }


        }

        /// <summary>
        /// Passes ActivateButtons as the close callback, so the grid comes back when the challenge
        /// closes. DisableButtons hides the grid while it is open.
        /// </summary>
        public static void OpenDailyChallengeManager()
        {
            if (instance.dailyChallengeManager)
            {
                instance.dailyChallengeManager.SHOW(() => ActivateButtons());
                DisableButtons();
            }
        }
        public static void CloseDailyChallengeManager()
        {
            if (instance.dailyRewardsInterface)
            {
                instance.dailyChallengeManager.CLOSE();
                ActivateButtons();
            }
        }
        /// <summary>
        /// The Open and Close pairs below follow one pattern: opening hides the left grid and
        /// closing calls ActivateButtons, which is still gated by the level check. The duration is
        /// passed through to OPEN.
        /// </summary>
        public static void OpenDailyReward(float duration = 0.15f)
        {
            if (instance.dailyRewardsInterface)
            {
                instance.dailyRewardsInterface.OPEN(duration);
                DisableButtons();
            }
        }
        public static void CloseDailyReward()
        {
            if (instance.dailyRewardsInterface)
            {
                instance.dailyRewardsInterface.CLOSE();
                ActivateButtons();
            }
        }

        public static void OpenWheelOfFortune()
        {
            if (instance.wheelOfFortune)
            {
                instance.wheelOfFortune.OPEN(0.15f);
                DisableButtons();
            }
        }

        public static void CloseWheelOfFortune()
        {
            if (instance.wheelOfFortune)
            {
                instance.wheelOfFortune.CLOSE();
                ActivateButtons();
            }
        }

        /// <summary>
        /// Only reopens the wheel when it is already visible in the hierarchy, so a hidden wheel is
        /// not forced open.
        /// </summary>
        public static void RefreshWheelOfFortune()
        {
            if (instance.wheelOfFortune)
            {
                if (!instance.wheelOfFortune.gameObject.activeInHierarchy) return;
                instance.wheelOfFortune.OpenWheel();
            }
        }

        /// <summary>
        /// Hides the grid and passes _callback to the chest room. CloseChestRoom does not re-show
        /// the grid itself.
        /// </summary>
        public static void OpenChestRoom(System.Action _callback)
        {
            if (instance.chestRoomManager)
            {
                instance.chestRoomManager.OpenChestRoom(_callback);
                DisableButtons();
            }
        }

        public static void CloseChestRoom()
        {
            if (instance.chestRoomManager)
            {
                instance.chestRoomManager.CLOSE();
            }
        }

        /// <summary>
        /// shopManager is not null-checked here. The pair broadcasts true or false on
        /// SloMoEvents.onOpenCloseShop so other systems can react.
        /// </summary>
        public static void OpenShop()
        {
            instance.shopManager.OpenShop();
            SloMoEvents.onOpenCloseShop.Invoke(true);
        }
        public static void CloseShop()
        {
			instance.shopManager.CLOSE();
            SloMoEvents.onOpenCloseShop.Invoke(false);
		}

        /// <summary>
        /// Cache for the instance getter.
        /// </summary>
        static RewardManager _instance;
        /// <summary>
        /// Added to the delay value each diamond receives in ShowDiamonds, and counted toward its
        /// 80-diamond cap. It is reset in OnSceneLoaded.
        /// </summary>
        public int spawnDiamondCount;
        /// <summary>
        /// Set by the last ShowDiamonds or MoveObjectsToIcon call. HideDiamondsText acts only when
        /// it is true.
        /// </summary>
        private bool showDiamondsText;
        [Header("Coins")] public TextMeshProUGUI textCoin;
        public GameObject coin3DPrefab;
        public Transform coinsDestination;

        /// <summary>
        /// There is no backing field: each read queries PlayerPrefs. The setter updates the label
        /// and the key without calling PlayerPrefs.Save; that flush happens in OnApplicationQuit.
        /// </summary>
        public int coinCount
        {
            get
            {
                return PlayerPrefs.GetInt("COIN_COUNT", 0);
            }
            set
            {
                textCoin.SetText(value.ToString());
                PlayerPrefs.SetInt("COIN_COUNT", value);
            }
        }

        /// <summary>
        /// Lazy lookup. FindObjectOfType skips inactive objects, so an inactive or missing manager
        /// yields null. A destroyed instance compares equal to null under Unity's rules, which
        /// triggers a fresh search.
        /// </summary>
        public static RewardManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<RewardManager>();
                }
                return _instance;
            }
        }

        public static void RefreshUIDiamond()
        {
            instance.textDiamond.SetText(instance.diamondCount.ToString());
        }

        /// <summary>
        /// Closes every panel. Several Close methods call ActivateButtons, so the grid can end up
        /// shown afterwards.
        /// </summary>
        public void OnGameStarted()
        {
            CloseDailyReward();
            CloseWheelOfFortune();
            CloseChestRoom();
            CloseShop();
            CloseDailyChallengeManager();
        }

        /// <summary>
        /// Order matters: the object is kept across scenes, the count is loaded, the events are
        /// created, panel scales are reset to one, everything is closed, and only then are the
        /// panels deactivated.
        /// </summary>
        public void DOAwake()
        {
            DontDestroyOnLoad(gameObject);
            // Writes the field directly to skip the setter, which would call shopManager.Call and
            // update the text before setup has finished.
            _diamondCount = PlayerPrefs.GetInt("DIAMOND_COUNT", 0);
            InitUnityEvents();

            dailyChallengeManager.REFRESH();

            dailyRewardsInterface.transform.localScale = Vector3.one;

            if (wheelOfFortune)
                wheelOfFortune.transform.localScale = Vector3.one;

            if (chestRoomManager)
                chestRoomManager.transform.localScale = Vector3.one;

            shopManager.transform.localScale = Vector3.one;

            PanelEndReward.transform.localScale = Vector3.one;

            // This also calls CloseShop, which fires SloMoEvents.onOpenCloseShop(false) during
            // startup.
            OnGameStarted();

            instance.dailyRewardsInterface.toActivateDesactivate.gameObject.SetActive(false);

            if (instance.wheelOfFortune)
                instance.wheelOfFortune.gameObject.SetActive(false);

            if (instance.chestRoomManager)
                instance.chestRoomManager.gameObject.SetActive(false);

            instance.shopManager.SHOP.gameObject.SetActive(false);

            // Needed after OnGameStarted, because its Close calls may have re-shown the grid
            // through ActivateButtons.
            DisableButtons();

            textDiamond.SetText(diamondCount.ToString());
            // The "+N" text stays hidden until ShowDiamonds or MoveObjectsToIcon shows it.
            textDiamondsCount.gameObject.SetActive(false);

            textCoin.SetText(coinCount.ToString());
        }

        /// <summary>
        /// Creates an inactive coin under diamondsContainer. Place reparents it when a container is
        /// given.
        /// </summary>
        Coin AddCoinInPool()
        {
            GameObject _diamond = GameObject.Instantiate(instance.coin3DPrefab, Vector3.zero, Quaternion.identity, instance.diamondsContainer);
            _diamond.SetActive(false);
            return _diamond.GetComponent<Coin>();
        }

        /// <summary>
        /// These pools only grow. An entry counts as free when its GameObject is inactive, and
        /// despawning only deactivates it.
        /// </summary>
        readonly List<Diamond> diamondPool = new List<Diamond>();
        readonly List<Coin> coinPool = new List<Coin>();

        /// <summary>
        /// Reparents with worldPositionStays false, then sets the world pose; a null pos or rot
        /// means origin and identity. Activation comes last, so the object appears already placed.
        /// </summary>
        static T Place<T>(T c, Vector3? pos, Quaternion? rot, Transform container) where T : Component
        {
            if (container) c.transform.SetParent(container, false);
            c.transform.SetPositionAndRotation(pos ?? Vector3.zero, rot ?? Quaternion.identity);
            c.gameObject.SetActive(true);
            return c;
        }

        /// <summary>
        /// Linear search for the first inactive diamond. When all are busy, a new one is created
        /// and added. For example, with three active diamonds the fourth call instantiates a
        /// fourth.
        /// </summary>
        public static Diamond SpawnDiamond(Vector3? pos = null, Quaternion? rot = null, Transform container = null)
        {
            Diamond d = instance.diamondPool.Find(p => !p.gameObject.activeSelf);
            if (d == null) instance.diamondPool.Add(d = Instantiate(instance.diamondUIPrefab, instance.diamondsContainer).GetComponent<Diamond>());
            return Place(d, pos, rot, container);
        }

        public static Coin SpawnCoin(Vector3? pos = null, Quaternion? rot = null, Transform container = null)
        {
            Coin c = instance.coinPool.Find(p => !p.gameObject.activeSelf);
            if (c == null) instance.coinPool.Add(c = instance.AddCoinInPool());
            return Place(c, pos, rot, container);
        }

        /// <summary>
        /// Deactivation returns the object to its pool for the next Spawn call.
        /// </summary>
        public static void DespawnDiamond(Diamond diamond)
        {
            diamond.gameObject.SetActive(false);
        }

        public static void DespawnCoin(Coin coin)
        {
            coin.gameObject.SetActive(false);
        }
        void Awake()
        {
            DOAwake();
        }

        // Start is called before the first frame update
        IEnumerator Start()
        {
            // Defers the flag-driven teardown in ActivateMonetCanvases to the frame after Start
            // begins.
            yield return null;
            ActivateMonetCanvases();
        }

        /// <summary>
        /// Saves the diamond count and resets the spawn offset that ShowDiamonds uses for its cap
        /// and delays.
        /// </summary>
        void OnSceneLoaded()
        {
            PlayerPrefs.SetInt("DIAMOND_COUNT", _diamondCount);
            spawnDiamondCount = 0;
        }

        /// <summary>
        /// The increment goes through the setter, which refreshes the shop and the label. When
        /// animated, the label is reset to scale 1 and then pulses to 1.1 and back: two 0.15 s yoyo
        /// loops, 0.3 s in total.
        /// </summary>
        public static void Add1Diamond(bool animate = true)
        {
            instance.diamondCount++;
            instance.textDiamond.SetText(instance.diamondCount.ToString());
            if (animate)
            {
                instance.textDiamond.DOKill(false);
                instance.textDiamond.transform.localScale = Vector3.one;
                instance.textDiamond.transform.DOScale(1.1f, 0.15f).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Reads PlayerPrefs, writes back the value plus one, and always plays the same pulse as
        /// Add1Diamond.
        /// </summary>
        public static void Add1Coin()
        {
            instance.coinCount++;
            instance.textCoin.SetText(instance.coinCount.ToString());
            instance.textCoin.DOKill(false);
            instance.textCoin.transform.localScale = Vector3.one;
            instance.textCoin.transform.DOScale(1.1f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// Changes the shared material, so every diamond using it changes colour, including ones
        /// already on screen.
        /// </summary>
        public static void changeColor(Color color)
        {
            if (instance != null)
            {
                instance.diamondMaterial.color = color;
            }
        }

        /// <summary>
        /// Converts world to screen coordinates with the main camera, then to canvas-local
        /// coordinates, then back to world space on the canvas. The result is where a UI element
        /// must sit to overlay worldPos.
        /// </summary>
        public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
        {
            //Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            Vector2 movePos;

            //Convert the screenpoint to ui rectangle local point
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
            //Convert the local point to world point
            return parentCanvas.transform.TransformPoint(movePos);
        }

        /// <summary>
        /// ShowDiamonds.
        /// </summary>
        public static void ShowDiamonds(bool usePosition = true, Vector3? position = null, int count = 0, bool showText = true, System.Action callback = null, Color? color = null, float radius = 1, float waitDelayRatio = 0.5f)
        {
            // A count below 1 or a missing instance spawns nothing, and the callback is never
            // invoked.
            if (instance == null || count < 1) return;
            showText = false;
            instance.showDiamondsText = showText;
            for (int i = 0; i < count; i++)
            {
                // Past the cap, a diamond is added instantly without a visual and the callback
                // runs once per such diamond. For example, with spawnDiamondCount 0 and count 85,
                // indices 0 to 80 spawn and 81 to 84 each add one and invoke the callback, which
                // fires four times. No spawned diamond carries it, because index 84 is past the
                // cap.
                if (instance.spawnDiamondCount + i > 80)
                {
                    RewardManager.Add1Diamond(false);

                    callback?.Invoke();
                }
                else
                {
                    // A point on a sphere of radius 600*radius, with z dropped, so it lands
                    // anywhere within a disc of that radius around the container.
                    Vector3 pos = (Vector2)(instance.diamondsSpawnRadius * radius * Random.onUnitSphere);

                    // localPosition is reassigned right after with the 2D point, so only the
                    // container-relative position matters. Scale starts at zero, and sibling index
                    // 0 draws the diamond behind its siblings.
                    Diamond diamond = SpawnDiamond(new Vector3(pos.x, pos.y, instance.diamondsContainer.position.z), Quaternion.identity, instance.diamondsContainer);
                    diamond.transform.localScale = Vector3.zero;
                    diamond.transform.localPosition = pos;
                    diamond.transform.SetSiblingIndex(0);
                    // Only the last diamond gets the callback, so it fires once for the whole
                    // batch; its Init call also saves the count.
                    if (i == count - 1)
                    {
                        diamond.Init(instance.diamondsDestination.position, i, waitDelayRatio + instance.spawnDiamondCount, callback);
                        PlayerPrefs.SetInt("DIAMOND_COUNT", instance._diamondCount); //Save whenever new diamonds come
                    }
                    else
                    {
                        diamond.Init(instance.diamondsDestination.position, i, waitDelayRatio + instance.spawnDiamondCount);
                    }
                }
            }
            //Add count text to the middle
            if (showText)
            {
                instance.textDiamondsCount.transform.DOKill(false);
                instance.textDiamondsCount.text = "+" + count;
                instance.textDiamondsCount.transform.localScale = Vector3.zero;
                instance.textDiamondsCount.gameObject.SetActive(true);
                // "+count" scales in after diamondsCountTextDelay over 0.6 s with an overshoot
                // ease.
                instance.textDiamondsCount.transform.DOScale(Vector3.one, 0.6f).SetDelay(instance.diamondsCountTextDelay).SetEase(Ease.OutBack).SetUpdate(instance.dotweenIndependantTimeScale);
            }

            // Recolours the shared diamond material once the batch has spawned.
            if (color.HasValue)
            {
                instance.diamondMaterial.color = color.Value;
            }
        }

        /// <summary>
        /// Shrinks the text over 0.6 s and deactivates it only when the tween completes.
        /// </summary>
        public static void HideDiamondsText()
        {
            if (instance.showDiamondsText)
            {
                instance.textDiamondsCount.transform.DOScale(Vector3.zero, 0.6f).SetEase(Ease.InBack).SetUpdate(instance.dotweenIndependantTimeScale).OnComplete(() =>
                {
                    instance.textDiamondsCount.gameObject.SetActive(false);
                });
            }
        }

        public enum Haptic { NONE, SELECTION, LIGHT, MEDIUM, HEAVY }

        /// <summary>
        /// Selects whether MoveObjectsToIcon aims at the coin or the diamond destination.
        /// </summary>
        public enum Icon { DIAMOND, COIN }
        /// <summary>
        /// MoveObjectsToIcon.
        /// </summary>
        public static void MoveObjectsToIcon(List<GameObject> objects, Icon iconDestination = Icon.DIAMOND, float destinationZ = 10, bool showText = false, System.Action callback = null, Color? color = null, float waitDelayRatio = 1f)
        {
            // objects must not be null. The icon's position is treated as a screen point, and
            // ScreenToWorldPoint places the target destinationZ units in front of the main camera.
            if (instance == null || objects.Count == 0) return;
            instance.showDiamondsText = showText;

            Vector3 worldDestination;
            if (iconDestination == Icon.COIN) worldDestination = Camera.main.ScreenToWorldPoint(new Vector3(instance.coinsDestination.position.x, instance.coinsDestination.position.y, destinationZ));
            else worldDestination = Camera.main.ScreenToWorldPoint(new Vector3(instance.diamondsDestination.position.x, instance.diamondsDestination.position.y, destinationZ));
            for (int i = 0; i < objects.Count; i++)
            {
                // Each call adds a new GameObject3D, so passing the same object twice leaves it
                // with two components.
                GameObject3D go3D = objects[i].AddComponent<GameObject3D>();
                if (i == objects.Count - 1)
                {
                    // Only the last object carries the callback, so it runs once per batch.
                    go3D.Init(worldDestination, i, waitDelayRatio, callback, color, iconDestination);
                }
                else
                {
                    go3D.Init(worldDestination, i, waitDelayRatio, null, color, iconDestination);
                }
            }

            //Add count text to the middle
            if (showText)
            {
                instance.textDiamondsCount.transform.DOKill(false);
                instance.textDiamondsCount.text = "+" + objects.Count;
                instance.textDiamondsCount.transform.localScale = Vector3.zero;
                instance.textDiamondsCount.gameObject.SetActive(true);
                instance.textDiamondsCount.transform.DOScale(Vector3.one, 0.6f).SetDelay(instance.diamondsCountTextDelay).SetEase(Ease.OutBack).SetUpdate(instance.dotweenIndependantTimeScale);
            }

            if (color.HasValue)
            {
                instance.diamondMaterial.color = color.Value;
            }
        }

        /// <summary>
        /// Show coins with custom positions.
        /// </summary>
        public static void ShowCoins(List<Vector3> posList, Transform container, float destinationZ = 10, System.Action callback = null)
        {
            // One coin per position, in order. An empty list spawns nothing and the callback is
            // never called.
            if (instance == null) return;
            // The coin icon's position is treated as a screen point, so the target sits
            // destinationZ world units in front of the main camera.
            Vector3 worldDestination = Camera.main.ScreenToWorldPoint(new Vector3(instance.coinsDestination.position.x, instance.coinsDestination.position.y, destinationZ));
            for (int i = 0; i < posList.Count; i++)
            {
                Coin coin = SpawnCoin(posList[i], Quaternion.identity, container);
                if (i == posList.Count - 1)
                {
                    coin.Init(worldDestination, i, callback);
                }
                else
                {
                    coin.Init(worldDestination, i);
                }
            }
        }

        /// <summary>
        /// Show count coins at once.
        /// </summary>
        public static void ShowCoins(int count, Vector3 centerPosition, Transform container, float destinationZ = 10, System.Action callback = null)
        {
            // Coins land within coinSpawnRadius of centerPosition in the XY plane, at its z. With
            // the default 4, every coin is at most 4 units away. A count of 0 or less spawns none
            // and never invokes the callback.
            if (instance == null) return;
            Vector3 worldDestination = Camera.main.ScreenToWorldPoint(new Vector3(instance.coinsDestination.position.x, instance.coinsDestination.position.y, destinationZ));
            for (int i = 0; i < count; i++)
            {
                Vector2 randomPos = Random.insideUnitCircle * instance.coinSpawnRadius;
                Coin coin = SpawnCoin(centerPosition + new Vector3(randomPos.x, randomPos.y, 0), Quaternion.identity, container);
                if (i == count - 1)
                {
                    coin.Init(worldDestination, i, callback);
                }
                else
                {
                    coin.Init(worldDestination, i);
                }
            }
        }



        /// <summary>
        /// IMPORTANT BECAUSE IF YOU DIAMONDS AND QUIT APP IT WON'T SAVE
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            // Save the data

            PlayerPrefs.SetInt("DIAMOND_COUNT", _diamondCount);
        }
        /// <summary>
        /// Saves on focus loss and on focus gain alike.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            PlayerPrefs.SetInt("DIAMOND_COUNT", _diamondCount); 
        }
        void OnDisable()
        {
            PlayerPrefs.SetInt("DIAMOND_COUNT", _diamondCount);
        }
        void OnDestroy()
        {
            PlayerPrefs.SetInt("DIAMOND_COUNT", _diamondCount);
        }
        /// <summary>
        /// The only hook that calls PlayerPrefs.Save, which flushes all keys, including COIN_COUNT,
        /// to disk.
        /// </summary>
        void OnApplicationQuit()
        {
            PlayerPrefs.SetInt("DIAMOND_COUNT", _diamondCount);
            PlayerPrefs.Save();
        }
    }
}
