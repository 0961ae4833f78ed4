/*
 * Drives an upgrade panel in which a row of IncrementalPanelButtons picks one upgrade config, and
 * a single buy area shows that config's price, level and name. Picking a button through its click
 * event re-highlights every button and calls Refresh. Refresh recomputes the price from the
 * config's current level, updates the texts, enables buying when the main currency covers the
 * price, and otherwise may swap in a rewarded-video button. OnClicked either spends coins or plays
 * a rewarded video. Both paths end in OnClickedLogic, which raises the upgrade event, increments
 * the config level and refreshes again after a delay.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.Internal;
using TalroDor.Internal.Audio;
using TalroDor.Internal.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Settings;


namespace TalroDor.DrawClimber
{
    public class IncrementalPanelView : MonoBehaviour
    {
        /// <summary>
        /// Order matters: the first entry is the initial selection, and CheckTutorial takes the
        /// first match in list order.
        /// </summary>
        public List<IncrementalPanelButton> Buttons;

        [SerializeField] private CurrentLevel _currentLevel;

        /// <summary>
        /// Filled with Config.Level + 1, so a config at level 0 shows as level 1.
        /// </summary>
        [SerializeField] protected string _stringLevel = "LVL {0}";

        [SerializeField] protected AAGameEventString _onUpgradeCompetence;
        [SerializeField] AAGameEvent _onShowHandTutoUpgrade;
        [SerializeField] AAGameEvent _onHideHandTutoUpgrade;
        [SerializeField] protected AAGameEvent _onUpdateCoinEvent;

        [SerializeField] ButtonUpgradeTuto _buttonUpgradeTuto;

        [SerializeField] protected TextMeshProUGUI _textPrice;
        [SerializeField] protected TextMeshProUGUI _textLevel;
        [SerializeField] protected TextMeshProUGUI _descText;

        [SerializeField] protected Button _buyButton;
        [SerializeField] protected Button _rvButton;

        [SerializeField] protected Image _selectedButtonLine;
        [SerializeField] protected Shadow _selectedButtonOutline;

        /// <summary>
        /// True while the tutorial hand points at an upgrade; OnClicked reads it to mark the config
        /// as upgraded once and to hide the hand.
        /// </summary>
        bool _isShowingHandTuto = false;

        protected Currency _coin => SingletonMB<CurrencyManager>.Instance.MainCurrency;
        /// <summary>
        /// Written only by UpdatePrice, so buttonActivated and the coin removal use the price from
        /// the last Refresh or OnClickedLogic.
        /// </summary>
        protected int _price;

        /// <summary>
        /// For example, 120 or exactly 100 coins against a price of 100 enables buying, while 99
        /// does not.
        /// </summary>
        bool buttonActivated => _coin.currentAmount >= _price;

        IncrementalPanelButton _currentButton;

        public void OnPanelButtonClicked(IncrementalPanelButton button)
        {
            // Stores the selection only, with no re-highlighting or redraw; ChangeButton does the
            // full update.
            _currentButton = button;
        }

        public void Awake()
        {
            _currentButton = Buttons[0];

            foreach (var b in Buttons)
            {
                // Buttons raise this event when clicked, and it is routed to ChangeButton so the
                // whole panel follows the selection.
                b.OnButtonClickedEvent += ChangeButton;
                b.Refresh(_currentButton);
            }
        }

        public void Start()
        {
            // When the A/B handler is not initialized, the tutorial check and Refresh are skipped,
            // and only the buttons' own Refresh from Awake has run.
            if (!ABTestHandler.isInit)
                return;

            CheckTutorial();
            Refresh();
        }

        public void OnTotalCoinsUpdated()
        {

        }

        void ChangeButton(IncrementalPanelButton button)
        {
            _currentButton = button;


            foreach (var b in Buttons)
            {
                b.Refresh(_currentButton);
            }

            Refresh();
        }

        void CheckTutorial()
        {
            // An inactive panel returns before touching tutorial state, so the tutorial button
            // keeps its previous visibility.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            IncrementalPanelButton buttonToTuto = null;

            foreach (var button in Buttons)
            {
                // The first button in list order that wants a tutorial for the current coin amount
                // wins, and later buttons are not asked.
                if (button.ShouldShowTutorial(_coin.currentAmount))
                {
                    buttonToTuto = button;
                    break;
                }
            }

            if (buttonToTuto != null)
            {
                // Selects that button first, so the panel shows its price before the hand appears.
                ChangeButton(buttonToTuto);
                _isShowingHandTuto = true;

                _buttonUpgradeTuto.gameObject.SetActive(true);
                _onShowHandTutoUpgrade.Invoke();
                return;
            }

            _isShowingHandTuto = false;
            _buttonUpgradeTuto.gameObject.SetActive(false);

        }

        public void Refresh()
        {
            _currentButton.UpdateDatas();

            _selectedButtonLine.color = _currentButton.BG.color;
            _selectedButtonOutline.effectColor = _currentButton.BGOutline.color;

            // Order matters: UpdatePrice sets _price, UpdateTexts prints it, UpdateCanvasGroup
            // compares it to the coins and sets isRewarded, and the two lines below read
            // isRewarded.
            UpdatePrice();
            UpdateTexts();
            UpdateCanvasGroup();

            _rvButton.gameObject.SetActive(isRewarded);
            _buyButton.gameObject.SetActive(!isRewarded);
        }

        public virtual void UpdateTexts()
        {
            _textPrice.SetText(_price.ToString());
            _textLevel.SetText(_stringLevel, _currentButton.Config.Level + 1);
            _descText.SetText(_currentButton.Config.NAME.value);
        }

        public virtual void UpdateCanvasGroup()
        {
            _buyButton.interactable = buttonActivated;

            isRewarded = false;
            // Rewarded mode needs all of these: the price is unaffordable, a rewarded video is
            // ready, and the current level is above 1. For example, 50 coins against a price of
            // 100 on level 3 gives rewarded mode; on level 1 the buy button stays visible but not
            // interactable.
            if (!buttonActivated && QuadaNo.isInit && QuadaNo.adsManager.IsReadyRewardedVideo() && _currentLevel.currentLevel > 1)
                isRewarded = true;
        }

        public virtual void UpdatePrice()
        {
            // The price is looked up for the level the config has before OnClickedLogic increments
            // it.
            _price = _currentButton.Config.GetPrice(_currentButton.Config.Level);
        }

        bool isRewarded;

        public virtual void OnClicked()
        {
            // When the player can neither pay nor watch a video, the click only redraws, which
            // picks up any coin change since the last Refresh.
            if (!buttonActivated && !isRewarded)
            {
                Refresh();
                return;
            }

            // A video purchase drops the tutorial flag, so alreadyUpdatedOneTime is set and the
            // hand hidden only on a coin purchase.
            if (isRewarded)
                _isShowingHandTuto = false;

            if (_isShowingHandTuto)
            {
                _currentButton.Config.alreadyUpdatedOneTime = true;
                _onHideHandTutoUpgrade.Raise();
            }

            _isShowingHandTuto = false;

            if (isRewarded)
            {
                // Cleared before the video plays; the callback then upgrades or calls Refresh,
                // which recomputes the flag.
                isRewarded = false;
                QuadaNo.ShowRewardedVideo(ShowRewardedVideoCallback);
            }
            else
            {
                // Spends the price from the last Refresh, then tells listeners that the balance
                // changed.
                _coin.Remove(_price, true);
                _onUpdateCoinEvent.Raise();
                OnClickedLogic();
            }
        }

        public virtual void ShowRewardedVideoCallback(bool success)
        {
            Debug.Log("2020-----TalroDor.DrawClimber--IncrementalPanelView--ShowRewardedVideoCallback");
            if (success)
            {
                var dict = new Dictionary<string, object>();
                // Tracks a custom event whose source carries the upgraded config's name.
                dict["source"] = "Incremental_" + _currentButton.Config.NAME.value;
                DalmevanSauce.TrackCustomEvent("RV_Watched", dict);

                OnClickedLogic();
            }
            else
            {
                // A failed video gives no upgrade, only a redraw.
                Refresh();
            }
        }

        public virtual void OnClickedLogic()
        {
            Debug.Log("2020-----TalroDor.DrawClimber--IncrementalPanelView--OnClickedLogic");
            // Runs before Level++, so _price still holds the price of the level just bought.
            UpdatePrice();
            // Fires after 0.1 s of unscaled time, so it still runs while time scale is 0. The name
            // is read when the call fires, from whichever button is selected at that moment.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                _onUpgradeCompetence.Raise(_currentButton.Config.NAME.value);
            }, true).SetUpdate(true);

            _currentButton.Config.Level++;

            HapticHelper.Success();
            IMenuManager.DOCongratsLONG(PerfectMessages.GetPerfectMessage());

            // After 0.4 s, Refresh shows the new level's price and buttons, while the visible
            // button plays its bought animation.
            DOVirtual.DelayedCall(0.4f, Refresh);
            if (_buyButton.gameObject.activeSelf)
                _buyButton.GetComponent<Animator>().Play("BuyButton_bought");
            else if (_rvButton.gameObject.activeSelf)
                _rvButton.GetComponent<Animator>().Play("BuyButton_bought");
        }
    }
}
