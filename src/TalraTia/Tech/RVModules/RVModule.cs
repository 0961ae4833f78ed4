/*
 * Base behaviour for rewarded-video panels that pick a reward pack, grant it and report analytics.
 * Awake may pull server tuning into the data and overrides assets before it builds the
 * RewardPicker. OnShow bumps a show counter, and Play picks ids; each pick bumps a pick counter
 * that the override rules compare against. After the video a subclass calls CollectReward, which
 * grants skins through itemClaimer and currency through coin animations and a delayed add, then
 * raises OnRewardCollected on the skin claim or when currency deliveries finish. The counters live
 * in BinaryPrefs under keys built from the subclass name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tech.RVModules
{
    public abstract class RVModule : AnalyticsMonoBehaviour, IRVModule, IMetaCollectorAnalytics, IMetaRVAnalytics
    {

        protected ItemManager itemManager;
        /// <summary>
        /// Derived from the full type name, so every instance of one subclass shares the same
        /// counters; computed here, since string.GetHashCode changes from run to run.
        /// </summary>
        int hashCode => GetType().FullName.Aggregate(0, (h, c) => unchecked(h * 31 + c));
        /// <summary>
        /// Keys are formed as hashCode + key, which joins the int to the string; for example, 12345
        /// gives "12345ShowCount".
        /// </summary>
        const string ShowCountKey = "ShowCount";
        const string PickCountKey = "PickCount";

        /// <summary>
        /// Awake replaces this asset's list with the server list, which changes it for every module
        /// that shares the asset.
        /// </summary>
        [SerializeField] private RewardPickerOverrides overrides;

        [SerializeField] protected int rewardMultiplier = 3;

        [SerializeField] protected float onHideDelay = 0.3f;

        [SerializeField] private RewardPickerData data;
        public RewardPicker RewardPicker => rewardPicker;
        protected RewardPicker rewardPicker;
        //Obtained reward are stored here
        protected int[] rewardsId;
        public int[] PickedRewards => rewardsId;

        protected Pack pack;

        /// <summary>
        /// Working copy of the pack contents: CollectReward scales its amounts and OnItemGrouped
        /// draws them down.
        /// </summary>
        protected List<PackContent> receivedContents = new List<PackContent>();

        private RVModuleState state;

        protected delegate void RewardCollectedEvent();

        /// <summary>
        /// Raised when the skin claim is clicked, or when animationCount reaches zero or below.
        /// </summary>
        protected event RewardCollectedEvent OnRewardCollected;

        public ItemClaimer itemClaimer;
        public ItemAnimationData itemAnimation;

        public ButtonHub buttonHub;

        /// <summary>
        /// Each grouped-particle event grants ceil(1 / ratio) units; for example, 0.1 gives 10 per
        /// event.
        /// </summary>
        [SerializeField] protected float animationQuantityRatio = 0.1f;
        [SerializeField] protected Transform animationSource;
        [SerializeField] protected Transform animationDestination;
        public Transform AnimationSource => animationSource;
        public Transform AnimationDestination => animationDestination;


        public event StateChangeEvent StateChanged;

        /// <summary>
        /// Counts pending currency deliveries: each non-skin content adds one, and each
        /// OnGroupCompleted call removes one.
        /// </summary>
        private int animationCount = 0;
        public RVModuleState State
        {
            get { return state; }
            set
            {
                // Assigning the current state raises no StateChanged.
                if (state == value) return;
                state = value;

                //?. is the NULL CONDITIONAL OPERATOR. 
                //It will call the function if and only if it's non-null.
                StateChanged?.Invoke(value);
            }
        }

        public RewardedVideoType RVType { get; set; }

        #region Events

        public event PackEvent packCollected;
        public event ItemCollectEvent itemCollected;
        public event RVEvent onRVCompleted;

        #endregion

        #region Unity methods

        protected virtual void Awake()
        {
            if (data == null)
            {
                Debug.LogError($"Data is null. Make sure all the field of {name} are filled", this);
            }
            // Server tuning applies only when ItemManager is initialized and remote configs are
            // enabled; otherwise the asset values stand.
            if (ItemManager.Instance.IsInitialized)
            {
                if (DalmevanTuneSettings.Data.IsRemoteConfigsEnable)
                {
                    // The server entry is matched by data.id, and Initialize rewrites the data
                    // asset itself.
                    RewardPickerServer serverData = RemoteConfigManager.Instance.GetSubclassesItems<RewardPickerServer>().FirstOrDefault(x => x.id == data.id);

                    if (serverData != null)
                    {
                        data.Initialize(serverData);
                    }

                    var overrideServer = RemoteConfigManager.Instance.GetItems<PickingException>();
                    if (overrides != null) overrides.list = overrideServer;

                }
            }
            // Built last so that it sees any server values written into data.
            rewardPicker = new RewardPicker(data);
        }


        protected virtual void Start()
        {
            // ShowCount carries over into later sessions of the day and is cleared only when
            // DailySessionCount is 1 or less, while PickCount restarts on every Start.
            if (TimeManager.Instance.DailySessionCount <= 1)
            {
                //Reset showCount
                BinaryPrefs.SetInt(hashCode + ShowCountKey, 0);
            }
            //Reset pickcount
            BinaryPrefs.SetInt(hashCode + PickCountKey, 0);
            itemManager = ItemManager.Instance;
        }

        public virtual void OnDestroy()
        {
            StateChanged = null;
        }

        #endregion

        #region Public

        public virtual void OnShow()
        {
            // Incremented before overrides are read, so the first show after a reset is seen as
            // showCount 1.
            BinaryPrefs.SetInt(hashCode + ShowCountKey, BinaryPrefs.GetInt(hashCode + ShowCountKey, 0) + 1);
            State = RVModuleState.Idle;
        }

        public virtual void OnHide()
        {
            State = RVModuleState.Hidden;
            buttonHub.Hide();
        }

        public virtual void Play()
        {
            // Picks one id with no removal; subclasses read it through rewardsId.
            rewardsId = Pick();

            State = RVModuleState.Playing;
        }

        public virtual void Complete()
        {
            State = RVModuleState.Complete;
        }

        public virtual int[] Pick(int _count = 1, bool _removePickedElement = false)
        {
            int[] picking = new int[_count];

            for (int i = 0; i < _count; i++)
            {

                // The counter is bumped before UpdateOverrides, so the first pick after Start is
                // matched as pickCount 1.
                int count = BinaryPrefs.GetInt(hashCode + PickCountKey, 0);
                BinaryPrefs.SetInt(hashCode + PickCountKey, count + 1);

                UpdateOverrides(out int forcedInclusion, out List<int> exclusion);
                // A forced id skips weighted picking and SetupCandidates entirely.
                if (forcedInclusion != int.MinValue)
                {
                    picking[i] = forcedInclusion;
                    if (_removePickedElement)
                    {
                        rewardPicker.AddToAlreadyPicked(forcedInclusion);
                    }
                    continue;
                }
                // Candidates are rebuilt on every iteration, so ids recorded as picked in an
                // earlier iteration are left out of later ones.
                rewardPicker.SetupCandidates(exclusion);
                picking[i] = rewardPicker.PickOne(_removePickedElement);
            }

            return picking;
        }

        /// <summary>
        /// Walks the override entries in order and skips rewards already picked; a negative
        /// pickCount or showCount matches any value. The first matching inclusive entry becomes the
        /// forced reward and stops the scan, while matching exclusive entries collect into
        /// _exclusions. For example, an entry of isInclusive true, pickCount 2 and showCount -1
        /// forces its reward on the second pick counted since Start.
        /// </summary>
        private void UpdateOverrides(out int _inclusion, out List<int> _exclusions)
        {
            _inclusion = int.MinValue;
            _exclusions = new List<int>();
            // With no overrides asset, the outputs stay at no forced reward and no exclusions.
            if (overrides == null) return;
            var list = new List<PickingException>(overrides.list);
            bool skinGamePlayExperiment = TalroDor.DrawClimber.ABTestHandler.instance.SkinsGameplay_HELICO || TalroDor.DrawClimber.ABTestHandler.instance.SkinsGameplay_ROBOT;
            // For ChestRoom under a skin-gameplay experiment, the configured list is swapped for a
            // single forced skin entry, and the HELICO flag takes precedence over ROBOT.
            if (ItemManager.Instance.IsInitialized && skinGamePlayExperiment)
            {
                int skinIccarusId = -599440534;
                if (this is ChestRoom.ChestRoom)
                {
                    if (TalroDor.DrawClimber.ABTestHandler.instance.SkinsGameplay_HELICO)
                    {
                        skinIccarusId = -599440534;
                    }
                    else
                    {
                        if (TalroDor.DrawClimber.ABTestHandler.instance.SkinsGameplay_ROBOT)
                        {
                            skinIccarusId = 1005722059;
                        }                           
                    }

                    list = new List<PickingException>
                             {
                                 new PickingException
                                 {
                                     isInclusive = true,
                                     pickCount = 1,
                                     rewardId = skinIccarusId,
                                     showCount = 0
                                 }
                             };
                }                                   
            }
            int showCount = BinaryPrefs.GetInt(hashCode + ShowCountKey, 0);
            int pickCount = BinaryPrefs.GetInt(hashCode + PickCountKey, 0);
            for (int i = 0; i < list.Count; i++)
            {
                if (!rewardPicker.IsAlreadyPicked(list[i].rewardId))
                {
                    //No specific pick count or pickcount is right
                    if (list[i].pickCount < 0 || list[i].pickCount == pickCount)
                    {
                        //No specific show count or show count matches.
                        if (list[i].showCount < 0 || list[i].showCount == showCount)
                        {
                            if (list[i].isInclusive)
                            {
                                _inclusion = list[i].rewardId;
                                return;
                            }
                            // These exclusions only take effect if no later inclusive entry
                            // matches.
                            _exclusions.Add(list[i].rewardId);
                        }
                    }
                }
            }
        }

        #endregion

        #region Functions

        protected void DefineReward()
        {
            // Only the first picked id is turned into a pack.
            pack = ItemManager.Instance.GetPack(rewardsId[0]);

            //Fail safe, should never go in there, yet.
            if (pack == null || pack.contents == null) return;

            receivedContents.Clear();
            // List elements are later replaced rather than edited, so pack.contents itself is not
            // altered.
            receivedContents.AddRange(pack?.contents);
        }

        protected abstract void OnRVCompleted();

        private void OnSkinClaim()
        {
            itemClaimer.OnClicked -= OnSkinClaim;
            OnRewardCollected?.Invoke();
        }

        /// <summary>
        /// Handles one grouped-particle event for a currency in receivedContents, granting a chunk
        /// capped by what is left. With a ratio of 0.1 and 25 units, the chunks are 10, 10 and 5,
        /// then 0.
        /// </summary>
        private void OnItemGrouped(ItemParticlesAnimation _itemToAnimate)
        {
            for (int i = 0; i < receivedContents.Count; i++)
            {
                if (receivedContents[i].id == _itemToAnimate.itemAnimationData.itemId)
                {
                    Item item = itemManager.GetItem(receivedContents[i].id);

                    //Fail safe, should never go in there, yet.
                    if (item == null) continue;

                    int amountToAdd = Mathf.CeilToInt(1f / animationQuantityRatio);

                    amountToAdd = amountToAdd > receivedContents[i].amount ? receivedContents[i].amount : amountToAdd;

                    int remainder = receivedContents[i].amount - amountToAdd;

                    receivedContents[i] = new PackContent
                    {
                        id = receivedContents[i].id,
                        amount = remainder
                    };

                    item.Collect(amountToAdd);
                }
            }

        }

        /// <summary>
        /// Also called with null from the delayed currency add. At zero or below, the count is
        /// clamped and both animator handlers are removed before OnRewardCollected fires.
        /// </summary>
        private void OnGroupCompleted(ItemParticlesAnimation _itemToAnimate)
        {
            animationCount--;
            if (animationCount <= 0)
            {
                animationCount = 0;
                ItemParticlesAnimator.Instance.ItemGrouped -= OnItemGrouped;
                ItemParticlesAnimator.Instance.OnGroupedCompleted -= OnGroupCompleted;
                OnRewardCollected?.Invoke();
            }            
        }

        protected void CollectReward(int _multiplier = 1)
        {
            DefineReward();

            //Fail safe, should never go in there, yet.
            if (receivedContents == null) return;

            // Animator handlers are attached only when some content is Currency, and before any
            // delivery is counted.
            if (receivedContents.Exists(item => itemManager.GetItem(item.id) is Currency))
            {
                ItemParticlesAnimator.Instance.ItemGrouped += OnItemGrouped;
                ItemParticlesAnimator.Instance.OnGroupedCompleted += OnGroupCompleted;
            }

            // A _multiplier of 3 applies a factor of 2, while 1 or 2 apply 1; RVType reports a
            // multiplier for any value above 1.
            RVType = _multiplier > 1 ? RewardedVideoType.RVMultiplier : RewardedVideoType.RVClaim;

            int multiplier = Mathf.Max(1, _multiplier - 1);

            for (int m = 0; m < receivedContents.Count; m++)
            {
                // Amounts are scaled in place, so receivedContents holds the granted amounts that
                // OnItemGrouped later draws from.
                receivedContents[m] = new PackContent(receivedContents[m].id, receivedContents[m].amount * multiplier);
                CollectPackContent(receivedContents[m], pack.id);
            }

            packCollected?.Invoke(pack.id, pack.name, GetType().Name);

        }

        private void CollectPackContent(PackContent _packContent, int _packId)
        {

            Item item = itemManager.GetItem(_packContent.id);

            if (item == null) return;

            // A skin is granted at once, and OnRewardCollected waits for the claimer click.
            if (item is Skin)
            {
                itemClaimer.OnClicked += OnSkinClaim;
                item.Collect(_packContent.amount);
                itemClaimer.ShowItem(item);
            }
            else
            {
                // Other items play the coin animation and, after 2 seconds, add the amount to the
                // main currency; OnGroupCompleted runs first, so collected listeners fire before
                // that add.
                RVWrapper.Instance.InternalCurrencyAnimation(_packContent.amount);

                DG.Tweening.DOVirtual.DelayedCall(2.0f, () =>
                {
                    OnGroupCompleted(null);
                    CurrencyManager.Instance.MainCurrency.Add(_packContent.amount, true);
                });

                animationCount++;
            }

            // Reported once per content, with the scaled amount and the module's type name.
            itemCollected?.Invoke(item.id, _packId, item.name, _packContent.amount, GetType().Name);
        }

        protected void DisplayRVButton()
        {
            buttonHub.Show("ButtonRV");
        }

        public void RVCompleted(bool _completed)
        {
            onRVCompleted?.Invoke(this, _completed);
            // Success is tracked as RV_Watched, with the GameObject name as source, before the
            // subclass handles the reward.
            if (_completed)
            {
                var param = new Dictionary<string, object>();
                param["source"] = gameObject.name;
                DalmevanSauce.TrackCustomEvent("RV_Watched", param);
                OnRVCompleted();
            }
            else
            {
                // Failure runs the hook, then hides the wrapper after onHideDelay seconds.
                OnRVFailed();
                StartCoroutine(HideWithDelay(onHideDelay));
            }
        }

        protected virtual void OnRVFailed()
        {

        }

        protected IEnumerator HideWithDelay(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            RVWrapper.Instance.Hide();
        }

        #endregion

    }

}
