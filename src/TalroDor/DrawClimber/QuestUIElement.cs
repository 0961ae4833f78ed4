/*
 * Draws one row of the quest list. Refresh receives the row index and the quest state. It shows
 * the claim dock when the quest is complete and otherwise the skip dock, but only while a rewarded
 * video is available. It also sizes the progress bar and formats the description. Claim and skip
 * pass the stored index to the quest manager, then redraw the whole quest view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TalraTia.Tech.Items;
using TalroDor.Internal.Localization;

namespace TalroDor.DrawClimber
{
    public class QuestUIElement : MonoBehaviour
    {
        public Text Desc;
        public TextMeshProUGUI RewardQuantity;
        public RectTransform ProgressFiller;
        public RectTransform ProgressParent;

        public GameObject DefaultDock;
        public GameObject ClaimDock;

        private int _index;

        public void Refresh(int index, QuestState state)
        {
            _index = index;

            bool completed = state.IsCompleted;
            DefaultDock.SetActive(!completed && DalmevanSauce.IsRewardedVideoAvailable("pass_mfzs"));
            ClaimDock.SetActive(completed);

            // The fill is progress divided by objective, capped at 1, times the parent width. For
            // example, 2 of 3 with a 300-wide parent gives 200, and 5 of 3 stays at 300.
            float xFiller = Mathf.Min(1, (state.Progress / state.Data.ObjectiveParameter)) * ProgressParent.sizeDelta.x;
            ProgressFiller.sizeDelta = new Vector2(xFiller, ProgressFiller.sizeDelta.y);

            string quest = AALocalizationManager.Translate(state.Data.LongText);

            // An objective of 1 uses the translated text as it is; other objectives are formatted
            // into the text's placeholder.
            if (state.Data.ObjectiveParameter == 1)
            {
                Desc.text = quest;
            }
            else
            {
                Desc.text = string.Format(quest, state.Data.ObjectiveParameter);
            }

            // Only the first reward content's amount is shown.
            RewardQuantity.text = state.Data.Reward.contents[0].amount.ToString();
        }

        public void OnClaimClicked()
        {
            QuestsManager.Instance.Claim(_index);
            QuestsView.Instance.Refresh();
        }

        public void OnSkipClicked()
        {
            // Only a successful watch reaches the skip, which tracks the event and swaps this
            // quest for a new one.
            MyAdsManager.Instance.playVideoAds(gameObject, "", 0, success =>
            {
                if (success)
                {
                    OnRVDone(true);
                }
                else
                {
                    OnRVDone(false);
                }
            });
        }

        private void OnRVDone(bool success)
        {
            if (success)
            {
                var dict = new Dictionary<string, object>();
                dict["source"] = "QuestSkip";
                DalmevanSauce.TrackCustomEvent("RV_Watched", dict);

                QuestsManager.Instance.Skip(_index);
                QuestsView.Instance.Refresh();
            }
        }
    }
}
