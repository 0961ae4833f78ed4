/*
 * Quest window. On the first Open it builds one row per saved quest and one toggle image per
 * global step, then reuses them. Refresh redraws the rows, marks the first GlobalQuestProgress
 * toggles as done and switches the global dock. Rows and the manager call Refresh and ShowReward
 * after claims and skips. ShowReward starts a coin animation and credits the main currency 1.5 s
 * later.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;
using TMPro;
using UnityEngine.UI;
using TalraTia.Tech.Items;
using TalroDor.Internal.Localization;

namespace TalroDor.DrawClimber
{
    public class QuestsView : View<QuestsView>
    {
        public RectTransform QuestsParent;
        public TextMeshProUGUI GlobalQuestDesc;
        public TextMeshProUGUI GlobalQuestReward;

        public GameObject GlobalQuestDefaultDock;
        public GameObject GlobalQuestClaimDock;

        public QuestUIElement QuestUIElementPrefab;
        public Sprite UndoneSprite;
        public Sprite DoneSprite;

        public Image DefaultGlobalQuestToggle;
        public RectTransform GlobalQuestToggleParent;

        public RectTransform CoinParent;
        public RectTransform CoinDestination;

        private List<QuestUIElement> _UIElements;
        private List<Image> _globalQuestElements;

        void Start()
        {
            m_Group.gameObject.SetActive(true);
        }

        public void Open()
        {
            QuestsSave save = QuestsManager.Instance.CurrentSave;
            QuestsConfig config = QuestsManager.Instance.Config;

            string questText = AALocalizationManager.Translate(config.GlobalQuestText);
            GlobalQuestDesc.text = string.Format(questText, config.GlobalQuestQuantity);
            GlobalQuestReward.text = config.GlobalQuestReward.contents[0].amount.ToString();

            // Built only once, so the row count is fixed at the first open, and Refresh indexes
            // CurrentQuests by row.
            if (_UIElements == null)
            {
                _UIElements = new List<QuestUIElement>();
                for (int i = 0; i < save.CurrentQuests.Count; i++)
                {
                    QuestUIElement newElement = Instantiate(QuestUIElementPrefab, QuestsParent);
                    _UIElements.Add(newElement);
                }

                _globalQuestElements = new List<Image>();
                for (int i = 0; i < config.GlobalQuestQuantity; i++)
                {
                    Image newFill = Instantiate(DefaultGlobalQuestToggle, GlobalQuestToggleParent);
                    newFill.gameObject.SetActive(true);
                    _globalQuestElements.Add(newFill);
                }
            }

            Refresh();
            Show();
        }

        public void Close()
        {
            Hide();
        }

        public void Refresh()
        {
            QuestsSave save = QuestsManager.Instance.CurrentSave;
            QuestsConfig config = QuestsManager.Instance.Config;

            for (int i = 0; i < _UIElements.Count; i++)
            {
                _UIElements[i].Refresh(i, save.CurrentQuests[i]);
            }

            for (int i = 0; i < _globalQuestElements.Count; i++)
            {
                // For example, progress 3 with 5 toggles marks the first three done and the last
                // two undone.
                _globalQuestElements[i].sprite = i < save.GlobalQuestProgress ? DoneSprite : UndoneSprite;
            }

            // Exactly one dock is shown: claim once progress reaches the quantity, default before
            // that.
            GlobalQuestClaimDock.SetActive(save.GlobalQuestProgress >= config.GlobalQuestQuantity);
            GlobalQuestDefaultDock.SetActive(save.GlobalQuestProgress < config.GlobalQuestQuantity);
        }



        public void ClaimGlobalReward()
        {
            QuestsManager.Instance.ClaimGlobalQuest();
            Refresh();
        }

        #region Anims
        public void ShowReward(int amount)
        {
            // Cancels any running reward animation before starting the new one.
            TalroDor.Internal.UI.RewardManager.instance.CancelCurrentAnim();
            // The currency is credited as a double after 1.5 s, separately from the coin spawn
            // below.
            DG.Tweening.DOVirtual.DelayedCall(1.5f, delegate
            {
                SingletonMB<CurrencyManager>.Instance.AddToCurrency((double)amount, SingletonMB<CurrencyManager>.Instance.MainCurrency);
            });


            TalroDor.Internal.UI.RewardManager.SpawnUICoins(CoinParent, CoinDestination, CoinDestination, null, true, false, amount);
        }
        #endregion

        public void ValidateQuests()
        {
            // For each active quest, raises its type with 100 progress and secondary 100, so
            // quests of that type with a secondary parameter under 100 gain progress.
            foreach (var state in QuestsManager.Instance.CurrentSave.CurrentQuests)
            {
                QuestsManager.Instance.TriggerEventWithSecondaryParameter(state.Data.Type, 100, 100);
            }
        }
    }
}
