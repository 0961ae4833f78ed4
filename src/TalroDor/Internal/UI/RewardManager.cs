/*
 * Keeps a single persistent reward object that counts coins earned in a level and pays them into
 * the main currency. Coins are paid either one at a time as they are collected, or in a batch
 * through an animated flight of pooled UI coins. Awake claims the singleton and fills the pools.
 * Game and level callbacks fade the coin counter in and out, and static helpers let other code
 * spawn coins or set the earned amount. SpawnUICoins, AnimCoin and CallbackAnimScale share fields
 * such as f, loop and callbackCount, so those fields always describe the most recent flight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TalroDor.Internal;
using TalroDor;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.Internal.Settings.UI;
using EventType = TalraTia.Tech.Items.Events.EventType;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class RewardManager : PrefabMonoBehavior
    {
        [SerializeField] private int coinPreloadCount = 20;

        [Header("Animation parameters")]
        [SerializeField] private float coinSpawnRadius = 4f;

        [SerializeField] bool dotweenIndependantTimeScale = true;

        public UnityEngine.Canvas canvasCoins;
        /// <summary>
        /// When this flag is false, Awake removes the whole object in play mode before it can
        /// become the instance.
        /// </summary>
        [SerializeField] private GlobalBool useRewardManager;
        public Camera cam;
        /// <summary>
        /// Coins collected in the current level and not yet paid out. It is reset when a game
        /// starts, when the main scene reloads and when a flight is cancelled.
        /// </summary>
        int _coinsEarned;

        #region SpawnUi
        [SerializeField] CoinUI coinUIPrefab;
        [SerializeField] CanvasGroup coinParent;
        [SerializeField] Transform coinDestination;

        [SerializeField] Coin3D coin3DPrefab;

        /// <summary>
        /// Assigned in Awake. Every static helper dereferences it, so they can only be called after
        /// a manager has passed Awake.
        /// </summary>
        public static RewardManager instance;
        private CanvasGroup canvasGroup;
        float diamondsSpawnRadius = 600f;
        float diamondsCountTextDelay = 0.5f;
        #endregion

        /// <summary>
        /// Loads the default material from Resources for each child Image that has none; images
        /// that already have a material keep it.
        /// </summary>
        void AddMaterialToImages()
        {
            foreach (Image image in transform.GetComponentsInChildren<Image>())
            {
                if (image.material == null)
                {
                    image.material = Resources.Load<Material>("UI/AA UI Material Default");
                }
            }
        }

        private MenuManagerSettings menuManagerSettings => SOSingleton<MenuManagerSettings>.instance;
        private RewardManagerSettings settings => SOSingleton<RewardManagerSettings>.instance;

        public int coinsEarned { get => _coinsEarned; set => _coinsEarned = value; }
        /// <summary>
        /// Read through CurrencyManager on every access rather than cached, so it always reflects
        /// the current main currency.
        /// </summary>
        private Currency coinCount => CurrencyManager.Instance.MainCurrency;

        /// <summary>
        /// The duplicate check runs first so a second copy is destroyed before it can overwrite
        /// instance or add the saved coins a second time.
        /// </summary>
        void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            if (!useRewardManager.value)
            {
                SUtil.DestroyIfInPlayMode(gameObject);
                return;
            }

            if (Application.isPlaying && !settings.useCoins)
            {
                SUtil.DestroyIfInPlayMode(coinParent.gameObject);

            }


            DontDestroyOnLoad(gameObject);

            instance = this;

            if (coinParent)
            {
                coinParent.gameObject.SetActive(false);
            }

            coinsEarned = 0;
            // Coins saved under COIN_COUNT are moved into the currency and the key is zeroed, so
            // the same coins are not added again on the next launch.
            int coinsTemp = PlayerPrefs.GetInt("COIN_COUNT", 0);
            if (coinsTemp > 0)
            {
                coinCount.Add(coinsTemp);
                PlayerPrefs.SetInt("COIN_COUNT", 0);
            }

            // The counter starts visible only if the player already owns coins.
            coinParent.alpha = coinCount.currentAmount > 0 ? 1 : 0;

            // The whole manager starts transparent and click-through; OnMainSceneWillBeReloaded is
            // what makes it visible and interactive.
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup)
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
            if (coinUIPrefab)
            {
                coinUIPrefab.InitPool();
            }

            if (coin3DPrefab)
            {
                coin3DPrefab.InitPool();
            }
        }
        /// <summary>
        /// Both branches call ShowUiCoins. With coins disabled the parent is deactivated first, so
        /// only its alpha changes while it stays hidden.
        /// </summary>
        public void OnGameManagerStarted()
        {
            if (settings.useCoins)
            {
                if (coinParent)
                {
                    coinParent.gameObject.SetActive(true);


                }
                ShowUiCoins();

            }
            else
            {
                if (coinParent)
                {
                    coinParent.gameObject.SetActive(false);
                }
                ShowUiCoins();

            }

        }
        /// <summary>
        /// A new game resets the earned count, and canvasCoins is active only outside gameplay
        /// (isStarted false).
        /// </summary>
        public void OnGameHasStarted(bool isStarted)
        {
            if (isStarted)
            {
                coinsEarned = 0;

                if (settings.useCoins && settings.showUiCoinsDuringGame)
                {
                    ShowUiCoins();
                }
                else
                {
                    HideUiCoins();
                }
            }

            canvasCoins.gameObject.SetActive(!isStarted);
            if (isStarted && coinCount.currentAmount <= 0)
            {
                canvasCoins.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// After a win the counter is shown only if there is something to show; losses change
        /// nothing.
        /// </summary>
        public void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                if (settings.useCoins)
                {
                    if (coinCount.currentAmount > 0 || coinsEarned > 0)
                    {
                        ShowUiCoins();
                    }
                }
            }
        }

        /// <summary>
        /// Running tweens are killed first so an earlier fade cannot fight this one. With nothing
        /// owned or earned, the alpha snaps to 0 instead of fading.
        /// </summary>
        void ShowUiCoins()
        {
            Debug.unityLogger.logEnabled = true;
            if (coinParent)
            {
                if (coinCount.currentAmount > 0 || coinsEarned > 0)
                {
                    coinParent.DOKill();
                    coinParent.transform.DOKill();
                    coinParent.transform.DOScale(1, 0.3f);
                    coinParent.DOFade(1, 0.3f);
                }
                else
                {
                    coinParent.DOKill();
                    coinParent.transform.DOKill();
                    coinParent.alpha = 0;
                }

            }
        }

        public static void HideUiCoins()
        {
            if (instance.coinParent)
            {
                instance.coinParent.DOKill();
                instance.coinParent.transform.DOKill();
                instance.coinParent.transform.DOScale(0, 0.3f);
                instance.coinParent.DOFade(0, 0.3f);
            }
        }

        /// <summary>
        /// The pooled coin is reparented with its world position kept, so it stays at pos even
        /// under a moved container.
        /// </summary>
        public static Coin3D SpawnCoin(Vector3 pos, Quaternion rot, Transform container)
        {
            Coin3D coin = instance.coin3DPrefab.GetPooledInstance<Coin3D>(pos, rot);

            if (container != null)
            {
                coin.transform.SetParent(container, true);
            }

            coin.gameObject.SetActive(true);
            return coin;
        }
        List<CoinUI> coinUIspawned;
        RectTransform startT;
        RectTransform targetT;
        RectTransform parent;
        float f;
        int loop;
        int total;
        bool addToCurrency;
        /// <summary>
        /// At most 50 coins fly; when more are earned, each flying coin carries loop coins.
        /// </summary>
        const int loopCoinsEarnDivide = 50;
        /// <summary>
        /// Resets the counter to full size and alpha, then spawns f pooled coins. Each coin scales
        /// in, then flies to the target, and only the last coin receives the callback. With 0 coins
        /// earned (or fakeAmount 0), no coin is spawned and the callback never runs.
        /// </summary>
        public static void SpawnUICoins(RectTransform startT, RectTransform targetT, RectTransform parent, System.Action callback, bool ForceStartPos = false, bool addToCurrency = true, int fakeAmount = 50)
        {
            instance.coinParent.DOKill();
            instance.coinParent.transform.DOKill();
            instance.coinParent.transform.localScale = Vector3.one;
            instance.coinParent.alpha = 1;

            // Both time scales are forced to 1 so the flight plays even if the game was paused or
            // slowed.
            Time.timeScale = 1;
            DOTween.timeScale = 1;

            instance.startT = startT;
            instance.targetT = targetT;
            instance.parent = parent;
            instance.callbackCount = 0;
            instance.coinUIspawned = new List<CoinUI>();
            instance.addToCurrency = addToCurrency;
            // Example: 120 earned gives f = min(120, 50) = 50 and loop = 120 / 50 = 2; 30 earned
            // gives f = 30 and loop = 0, which is raised to 1 below.
            instance.f = Mathf.Min(GetCoinsEarned(), loopCoinsEarnDivide);
            instance.loop = GetCoinsEarned() / loopCoinsEarnDivide;
            if (instance.loop <= 0)
            {
                instance.loop = 1;
            }

            // In this mode fakeAmount only sets how many coins fly; loop is read solely for
            // payouts, and payouts are skipped when addToCurrency is false.
            if (!addToCurrency)
            {
                instance.f = Mathf.Min(fakeAmount, loopCoinsEarnDivide);
                instance.loop = fakeAmount / loopCoinsEarnDivide;
            }

            instance.ShowUiCoins();

            instance.total = (int)instance.coinCount.currentAmount + GetCoinsEarned();
            for (int i = 0; i < instance.f; i++)
            {
                // AnimCoin overwrites callbackAnimCoins on every call. Passing the callback only
                // on the last call leaves the real callback stored once the loop ends.
                if (i != instance.f - 1f)
                {
                    AnimCoin(instance.coinUIPrefab.GetPooledInstance<CoinUI>(), startT, targetT, parent, i, null, ForceStartPos);
                }
                else
                {
                    AnimCoin(instance.coinUIPrefab.GetPooledInstance<CoinUI>(), startT, targetT, parent, i, callback, ForceStartPos);

                }
            }
        }

        private static void AnimCoin(CoinUI coin, RectTransform startT, RectTransform targetT, RectTransform parent, int d, System.Action callback, bool forceStartPos)
        {
            instance.callbackAnimCoins = callback;
            instance.coinUIspawned.Add(coin);
            coin.transform.SetParent(parent, true);
            coin.gameObject.SetActive(true);
            coin.DOScale(startT, targetT, d, instance.CallbackAnimScale, forceStartPos);

            Time.timeScale = 1;
            DOTween.timeScale = 1;
        }

        System.Action callbackAnimCoins;
        int callbackCount;
        bool showDiamondsText;
        /// <summary>
        /// Counts scale-in completions. Once all f coins have scaled in, it waits 0.15 s and starts
        /// every move; callbackCount then counts back down as the coins land.
        /// </summary>
        void CallbackAnimScale()
        {
            callbackCount++;
            if (callbackCount == f)
            {
                DOVirtual.DelayedCall(0.15f, () =>
               {
                   for (int i = 0; i < f; i++)
                   {
                       coinUIspawned[i].DOMove(startT, targetT, i, () =>
                           {
                               // Each landing coin pays loop coins, one Add call at a time.
                               for (int j = 0; j < loop; j++)
                               {
                                   if (instance.addToCurrency)
                                   {
                                       instance.Add1coin();
                                   }
                               }
                               // The last coin to land pays the remainder. With 120 earned, 50
                               // coins × 2 pay 100 and this adds 120 − 50 × 2 = 20; with 30
                               // earned, 30 × 1 pay 30 and the remainder is 0.
                               if (--callbackCount == 0)
                               {
                                   if (instance.addToCurrency)
                                   {
                                       instance.coinCount.Add(GetCoinsEarned() - (int)f * loop);
                                   }
                                   callbackAnimCoins?.Invoke();
                               }

                           });
                   }

                   StartCoroutine(COSpawnDiamondUI());
               });
            }
        }

        /// <summary>
        /// Only waits diamondsCountTextDelay in real time, unaffected by timeScale.
        /// </summary>
        IEnumerator COSpawnDiamondUI()
        {
            yield return new WaitForSecondsRealtime(diamondsCountTextDelay);
        }


        /// <summary>
        /// Clears the earned count, re-captures Camera.main for GetEndPosCoin, returns every pooled
        /// coin and makes the manager visible and clickable again.
        /// </summary>
        public void OnMainSceneWillBeReloaded()
        {
            coinsEarned = 0;
            cam = Camera.main;

            if (coinUIPrefab)
            {
                coinUIPrefab.DespawnAll();
            }

            if (coin3DPrefab)
            {
                coin3DPrefab.DespawnAll();
            }

            if (canvasGroup)
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }
        }

        public static int GetCoinsEarned()
        {
            Debug.Log("2020--------TalroDor.Internal.UI--");
            return instance.coinsEarned;
        }

        /// <summary>
        /// With giveCoinsWhenLevelCompleted set, coins are held in coinsEarned for a later batch
        /// payout; otherwise each coin is paid into the currency immediately.
        /// </summary>
        public void OnCollectCoin()
        {
            Debug.Log("2020--------TalroDor.Internal.UI--OnCollectCoin");
            if (settings.giveCoinsWhenLevelCompleted)
            {
                coinsEarned++;
            }
            else
            {
                Add1coin();
            }
        }

        /// <summary>
        /// Coins still flying are killed and returned to the pool, and the earned count is dropped.
        /// </summary>
        public void CancelCurrentAnim()
        {
            if (coinUIspawned != null)
            {
                foreach (CoinUI coin in coinUIspawned)
                {
                    if (coin.gameObject.activeSelf)
                    {
                        coin.DOKill();
                        coin.ReturnToPool();
                    }
                }
                coinUIspawned.Clear();
            }

            coinsEarned = 0;
        }

        /// <summary>
        /// Overwrites the earned count so the next SpawnUICoins pays exactly forcedValue.
        /// </summary>
        public static void ForceCoinsEarned(int forcedValue)
        {
            instance.coinsEarned = forcedValue;
        }

        public void OnUpdateCoinsTotal()
        {
        }

        public static void DOCollectCoin()
        {
            Debug.Log("2020--------TalroDor.Internal.UI--DOCollectCoin");
            instance.OnCollectCoin();
        }

        private void Add1coin()
        {
            Debug.Log("2020--------TalroDor.Internal.UI--Add1coin");
            coinCount.Add(1);
        }

        private void ForceAddCoin(int total)
        {
            coinCount.SetValue(total);
        }

        /// <summary>
        /// Multiplies the pending amount before payout, e.g. 30 earned with mult 3 becomes 90.
        /// </summary>
        public void OnClickedClaimCoin(int mult)
        {
            coinsEarned *= mult;
        }

        /// <summary>
        /// Uses Camera.main for the world-to-screen step but the canvas's own worldCamera for the
        /// screen-to-canvas step.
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
        /// Treats coinDestination's x and y as screen pixels and unprojects them at the target's
        /// distance from cam plus zDist. This gives a world point that 3D coins can fly to.
        /// </summary>
        public static Vector3 GetEndPosCoin(Transform t, float zDist = 10f)
        {
            Vector3 screenPos = instance.cam.ScreenToWorldPoint(new Vector3(instance.coinDestination.position.x, instance.coinDestination.position.y, Vector3.Distance(t.position, instance.cam.transform.position) + zDist));

            return screenPos;
        }
    }
}
