/*
 * Owns the quest save. Awake registers a static instance, moves data from an older prefs key to
 * the current one, and loads the JSON. Loading relinks each state to its QuestData and trims or
 * tops up the list to QuestQuantity. Game hooks add progress by quest type while the quest A/B
 * flag is on. Claiming or skipping shows the reward, refills the slot through GetNextQuest and
 * advances the global counter. Progress is saved at game end and on each claim or skip, not on
 * every trigger.
 */
using UnityEngine;
using TalraTia.Tech;
using System;
using TalraTia.Tech.Items;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class QuestsManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null after the manager destroys itself
        /// with quests off.
        /// </summary>
        public static QuestsManager Instance;

        public const string QUEST_SAVE_OLD_TAG = "Vooodoo:Quest_save";
        public const string QUEST_SAVE_NEW_TAG = "DalmevanQuestSave";

        public QuestsConfig Config;

        private QuestsSave _currentSave = null;

        public QuestsSave CurrentSave
        {
            get
            {
                return _currentSave;
            }
        }

        private void Awake()
        {
            // Destroys itself only when the handler is initialized and quests are off; an
            // uninitialized handler lets loading go ahead.
            if (ABTestHandler.isInit && !ABTestHandler.instance.QUESTS)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;


            // convert saved quests of drawclimbers_global ab test
            string questsMemory = BinaryPrefs.GetString(QUEST_SAVE_OLD_TAG, "");
            // Old data overwrites the new key and the old key is deleted, so the move happens
            // once.
            if (!string.IsNullOrEmpty(questsMemory))
            {
                BinaryPrefs.SetString(QUEST_SAVE_NEW_TAG, questsMemory);
                BinaryPrefs.DeleteKey(QUEST_SAVE_OLD_TAG);
            }


            LoadQuests();
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        #region Saving
        private void LoadQuests()
        {
            string questsMemory = BinaryPrefs.GetString(QUEST_SAVE_NEW_TAG, "");
            _currentSave = null;
            if (!string.IsNullOrEmpty(questsMemory))
            {
                // Deserialized states come back with Data unset; the loop below fills it in.
                _currentSave = (QuestsSave)JsonUtility.FromJson<QuestsSave>(questsMemory);
            }

            if (_currentSave == null)
            {
                _currentSave = new QuestsSave();
                _currentSave.CurrentQuestIndex = 0;
                _currentSave.GlobalQuestProgress = 0;
            }
            else
            {
                // Repopulage the QuestData references
                for (int i = 0; i < _currentSave.CurrentQuests.Count; i++)
                {
                    QuestState qState = _currentSave.CurrentQuests[i];
                    // Drops states whose index is past the end of the config. The i-- revisits the
                    // element that shifted into slot i. For example, with 4 quests in the config,
                    // saved indices 1, 7, 2 become 1, 2.
                    if (Config.Quests.Count <= qState.DataIndex)
                    {
                        _currentSave.CurrentQuests.RemoveAt(i--);
                        continue;
                    }
                    qState.Data = Config.Quests[qState.DataIndex];
                }

                // When the config wants fewer active quests, the oldest slots at the front are
                // dropped.
                while (_currentSave.CurrentQuests.Count > Config.QuestQuantity)
                {
                    _currentSave.CurrentQuests.RemoveAt(0);
                }
            }

            // Fills any missing slots with new quests, including every slot of a fresh save.
            while (_currentSave.CurrentQuests.Count < Config.QuestQuantity)
            {
                _currentSave.CurrentQuests.Add(GetNextQuest());
            }
        }

        public QuestState GetNextQuest()
        {
            QuestState toReturn = null;
            // Hands out quests in config order first. After that it picks at random while
            // rejecting a type that is already active. The budget lets the seventh attempt accept
            // any pick: maxTryCount reaches -1 only after six rejections.
            int maxTryCount = 5;

            while (toReturn == null)
            {
                // We currently have at least one of each type
                if (_currentSave.CurrentQuestIndex >= Config.Quests.Count)
                {
                    int index = UnityEngine.Random.Range(0, Config.Quests.Count);
                    QuestData toGive = Config.Quests[index];
                    bool hasSameType = false;
                    // The type check includes the quest still in the slot being replaced, because
                    // Claim and Skip assign the result only afterwards.
                    foreach (QuestState state in _currentSave.CurrentQuests)
                    {
                        if (state.Data.Type == toGive.Type)
                        {
                            // We cannot have 2 quests of the same type
                            hasSameType = true;
                            break;
                        }
                    }
                    if (!hasSameType || maxTryCount < 0)
                    {
                        toReturn = new QuestState();
                        toReturn.Data = toGive;
                        toReturn.DataIndex = index;
                    }
                }
                else
                {
                    // We give the quests in order
                    QuestData toGive = Config.Quests[_currentSave.CurrentQuestIndex];
                    toReturn = new QuestState();
                    toReturn.Data = toGive;
                    toReturn.DataIndex = _currentSave.CurrentQuestIndex;
                }
                maxTryCount--;
            }
            // Counts on every call, in order or random, so it keeps growing past the list length.
            _currentSave.CurrentQuestIndex++;

            return toReturn;
        }

        public void Save()
        {
            try
            {
                string serializableObject = JsonUtility.ToJson(_currentSave);
                BinaryPrefs.SetString(QUEST_SAVE_NEW_TAG, serializableObject);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed save leaves the previously
                // stored string.
                Debug.LogError("Something went wrong in Quest saving " + ex);
            }
        }
        #endregion

        #region Interactions

        public void ClaimGlobalQuest()
        {
            int coinAmount = Config.GlobalQuestReward.contents[0].amount;
            QuestsView.Instance.ShowReward(coinAmount);
            // The counter goes back to 0, including any progress above the goal.
            _currentSave.GlobalQuestProgress = 0;
            Save();
        }

        public void Claim(int index)
        {
            QuestState q = _currentSave.CurrentQuests[index];
            // Same test as IsCompleted; an unfinished quest is ignored.
            if (q.Progress < q.Data.ObjectiveParameter)
            {
                return;
            }

            int coinAmount = q.Data.Reward.contents[0].amount;
            QuestsView.Instance.ShowReward(coinAmount);

            _currentSave.CurrentQuests[index] = GetNextQuest();
            _currentSave.GlobalQuestProgress++;
            Save();
        }

        public void Skip(int index)
        {
            // No completion check here, so the reward is granted and the slot replaced whatever
            // the progress.
            int coinAmount = _currentSave.CurrentQuests[index].Data.Reward.contents[0].amount;
            QuestsView.Instance.ShowReward(coinAmount);

            _currentSave.CurrentQuests[index] = GetNextQuest();
            _currentSave.GlobalQuestProgress++;
            Save();
        }

        public bool HasQuestToClaim()
        {
            if (_currentSave == null)
            {
                return false;
            }

            foreach (QuestState q in _currentSave.CurrentQuests)
            {
                if (q.Progress >= q.Data.ObjectiveParameter)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Behaviour

        /// <summary>
        /// Adds to every active quest of the type, with no cap; completion is progress at or above
        /// the objective.
        /// </summary>
        public void TriggerEvent(QuestType type, float parameter)
        {
            foreach (QuestState state in _currentSave.CurrentQuests)
            {
                if (state.Data.Type == type)
                {
                    state.Progress += parameter;
                }
            }
        }

        public void TriggerEventWithSecondaryParameter(QuestType type, float parameter, float secondaryParameter)
        {
            foreach (QuestState state in _currentSave.CurrentQuests)
            {
                // The comparison is strict: a DrawXLong quest with secondary 50 counts a 60-point
                // line but not a 50-point one.
                if (state.Data.Type == type && secondaryParameter > state.Data.SecondaryParameter)
                {
                    state.Progress += parameter;
                }
            }
        }

        /// <summary>
        /// Per-game counters, reset in OnGameStart.
        /// </summary>
        int _drawCount = 0;
        float _initialTime = 0;

        public void OnDrawEnded()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;
            TriggerEvent(QuestType.DrawXTime, 1);

            int drawNodeCount = GameManager.instance.lineDrawingExtrusion.pointList.Count;
            TriggerEventWithSecondaryParameter(QuestType.DrawXLong, 1, drawNodeCount);
            // The count is negated so the same strict test means shorter: a secondary of -20
            // counts a 15-point line, since -15 > -20, but not a 25-point one.
            TriggerEventWithSecondaryParameter(QuestType.DrawXSmall, 1, -drawNodeCount);

            _drawCount++;
        }
        int _twicePositionTime = 0;
        public void OnGameEnded(int level, bool win, int score)
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

            TriggerEvent(QuestType.EndXTime, 1);
            if (win)
            {
                TriggerEvent(QuestType.WinXTime, 1); //same as beatXOpponents

                // A win counts for StayFirstXTime when rank 2 was reported at most once during the
                // game.
                if (_twicePositionTime <= 1)
                {
                    TriggerEvent(QuestType.StayFirstXTime, 1);
                }
            }
            // Counts games with exactly one draw, whether won or lost.
            if (_drawCount == 1)
            {
                TriggerEvent(QuestType.DrawOnlyOnceXTime, 1);
            }

            // Elapsed minutes since OnGameStart; for example, 90 s adds 1.5 progress.
            float minutesSpent = (Time.time - _initialTime) / 60f;
            TriggerEvent(QuestType.PlayXMinutes, minutesSpent);

            // Save at game end, because more sure
            Save();
        }

        public void OnCollectCoin()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

            TriggerEvent(QuestType.GrabXCoins, 1);
        }

        public void OnArmBroken()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

            TriggerEvent(QuestType.BreakXArms, 1);
        }

        public void OnGameStart()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;

            _drawCount = 0;
            _initialTime = Time.time;
            _twicePositionTime = 0;

            if (HasQuestToClaim())
            {
                DalmevanSauce.TrackCustomEvent("StartWithQuestsToClaim");
            }
        }

        public void OnRankChanged(int rank)
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS) return;
            if (rank == 1)
            {
                // Each return to rank 1 after any rank-2 report in this game counts, because the
                // counter is not reset here.
                if (_twicePositionTime > 0)
                {
                    TriggerEvent(QuestType.ComeBackXTime, 1);
                }
            }
            else if (rank == 2)
            {
                _twicePositionTime++;
            }
        }
        #endregion
    }
}
