// The quests in the main scene: the QuestsManager with its config (three quests of
// different types and the global quest) and the listeners relaying the game's SO events to it, the
// quests screen (QuestsView, its quest element prefab with claim and skip buttons); the quests
// button on its own canvas sits among the menu's meta buttons (ShopScene). The quests AB test is validated, as the AB-test asset holds it.
using System.Collections.Generic;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class QuestsScene
    {
        static QuestsConfig config;

        /// <summary>Validates the quests AB test (call before scene 0 loads).</summary>
        public static void Register(Assets assets)
        {
            var ab = assets.Get<AAABTests>("AAABTests");
            var validated = (GlobalBool[])Assets.Field(typeof(AAABTests), "ValidatedABTests").GetValue(ab) ?? new GlobalBool[0];
            var list = new List<GlobalBool>(validated) { assets.Get<GlobalBool>("_ABT_111_QUESTS") };
            Assets.Set(ab, "ValidatedABTests", list.ToArray());
            config = ScriptableObject.CreateInstance<QuestsConfig>();
            config.name = "QuestsConfig";
            config.Quests = new List<QuestData>
            {
                Quest(QuestType.DrawXTime, 1, "Draw {0} legs", 20),
                Quest(QuestType.EndXTime, 1, "Finish {0} races", 30),
                Quest(QuestType.GrabXCoins, 3, "Grab {0} coins", 40),
                Quest(QuestType.WinXTime, 2, "Win {0} races", 50),
            };
            config.QuestQuantity = 3;
            config.GlobalQuestQuantity = 3;
            config.GlobalQuestText = "Complete {0} quests";
            config.GlobalQuestReward = Coins(200);
        }

        static Reward Coins(int amount)
        {
            var r = ScriptableObject.CreateInstance<Reward>();
            r.contents.Add(new PackContent(1, amount));
            return r;
        }

        static QuestData Quest(QuestType type, float objective, string text, int coins)
        {
            var q = ScriptableObject.CreateInstance<QuestData>();
            q.name = type.ToString();
            q.Type = type;
            q.ObjectiveParameter = objective;
            q.QuickText = q.LongText = text;
            q.Reward = Coins(coins);
            return q;
        }


        /// <summary>Builds the quests into the main scene (inside its scene builder).</summary>
        public static void Build(Assets assets)
        {
            var go = new GameObject("QuestsManager");
            var manager = go.AddComponent<QuestsManager>();
            manager.Config = config;
            MainScene.On(go, assets.Get<AAGameEvent>("stopDrawingEvent"), manager.OnDrawEnded);
            MainScene.On(go, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), manager.OnGameEnded);
            MainScene.On(go, assets.Get<AAGameEvent>("onCollectCoin"), manager.OnCollectCoin);
            MainScene.On(go, assets.Get<AAGameEvent>("onClickedStartButton"), manager.OnGameStart);
            MainScene.On(go, assets.Get<AAGameEventInt>("OnPlayerRankingInRaceChanged"), manager.OnRankChanged);
            var broken = go.AddComponent<AAGameEventLIstenerListVector3>();
            Assets.Set(broken, "soGameEvent", assets.Get<AAGameEventListVector3>("onDestroyArmParts"));
            ((UnityEvent<List<Vector3>>)Assets.Field(broken.GetType(), "response").GetValue(broken)).AddListener(_ => manager.OnArmBroken());

            // The quests screen, hidden as the prefab leaves it.
            var canvas = new GameObject("QuestsCanvas", typeof(RectTransform));
            var view = Prefab.Child<QuestsView>(canvas.transform, "QuestsView");
            view.m_Group = view.gameObject.AddComponent<CanvasGroup>();
            view.m_Group.alpha = 0;
            view.m_Group.interactable = view.m_Group.blocksRaycasts = false;
            view.QuestUIElementPrefab = Engine.Asset(() =>
            {
                var e = Prefab.Fill(assets, Prefab.Child<QuestUIElement>(null, "QuestUIElement"));
                e.ProgressParent.sizeDelta = new Vector2(300, 20);
                Prefab.Button(e.ClaimDock.transform, "ClaimQuest", e.OnClaimClicked);
                Prefab.Button(e.DefaultDock.transform, "SkipQuest", e.OnSkipClicked);
                return e;
            });
            view.UndoneSprite = new Sprite { name = "Undone" };
            view.DoneSprite = new Sprite { name = "Done" };
            view.DefaultGlobalQuestToggle = Prefab.Child<Image>(view.transform, "GlobalQuestToggle");
            view.DefaultGlobalQuestToggle.gameObject.SetActive(false);
            Prefab.Fill(assets, view);
            Prefab.Button(view.transform, "CloseQuests", view.Close);
            Prefab.Button(view.GlobalQuestClaimDock.transform, "ClaimGlobalQuest", view.ClaimGlobalReward);

        }

        /// <summary>The quests button on its own canvas, among the home screen's meta buttons (kept
        /// across loads); DalmevanTuneButtonsVisibility shows and hides it.</summary>
        public static QuestsButton Button(Assets assets, Transform parent)
        {
            var bgo = new GameObject("QuestsButton", typeof(RectTransform));
            bgo.transform.SetParent(parent);
            bgo.AddComponent<Canvas>();
            bgo.AddComponent<GraphicRaycaster>();
            var button = bgo.AddComponent<QuestsButton>();
            Assets.Set(button, "canvas", bgo.GetComponent<Canvas>());
            Assets.Set(button, "graphicRaycaster", bgo.GetComponent<GraphicRaycaster>());
            Assets.Set(button, "gameHasStarted", assets.Get<GlobalBool>("gameIsStarted"));
            button.Notification = Prefab.Child<RectTransform>(bgo.transform, "Notification").gameObject;
            var tap = bgo.AddComponent<Button>();
            tap.onClick.AddListener(button.DisplayQuests);
            tap.onClick.AddListener(Name);
            return button;
        }

        // The quest elements are copies of one prefab: their buttons are named by place (ClaimQuest1, SkipQuest1...).
        static void Name()
        {
            int n = 0;
            foreach (var e in QuestsView.Instance.GetComponentsInChildren<QuestUIElement>(true))
            {
                e.ClaimDock.GetComponentInChildren<Button>(true).name = "ClaimQuest" + ++n;
                e.DefaultDock.GetComponentInChildren<Button>(true).name = "SkipQuest" + n;
            }
        }
    }
}
