// The AlleRen reward hub, built in the loading scene; its RewardManager keeps it across
// the loads. The hub canvas holds the diamond counter, the left button grid (gift, wheel, shop),
// the free-diamonds, daily-missions and chest-room buttons, the key corner and the panels: daily
// reward, daily missions (two sets of three), wheel of fortune (4 and 3 slices), roulette shop
// (four skins of a PlayerModelManager), chest room (six chests), end reward. Each panel's canvas
// group is on its object, its buttons under its content. Listeners hand the game's level start and
// level end to the hub. Every button is a Button named for what it does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlleRen.Reward;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class HubScene
    {
        public static RewardManager Build(Assets assets)
        {
            // The hub's statics start as in a fresh process (the tests rebuild it in one process).
            typeof(RewardManager).GetField("unityEventInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            foreach (var e in new[] { SloMoEvents.onLevelSuccess, SloMoEvents.onUnlockSkin, SloMoEvents.onUnlockChoreography }) e.RemoveAllListeners();
            var hub = Prefab.Child<RectTransform>(null, "AlleRenHub");
            var rm = hub.gameObject.AddComponent<RewardManager>();
            rm.diamondUIPrefab = Engine.Asset(() => new GameObject("Diamond", typeof(RectTransform), typeof(Diamond)));
            rm.coin3DPrefab = Engine.Asset(() => new GameObject("Coin", typeof(Coin)));
            Prefab.Leaves(rm, hub);
            rm.textDiamond.name = "DiamondCounter";

            var grid = Prefab.Child<GridLeftButtonCanvasReward>(hub, "LeftButtons");
            grid.canvasGroup = grid.gameObject.AddComponent<CanvasGroup>();
            var cg = grid.canvasGroup;

            var daily = Panel<DailyRewardsInterface>(hub, "DailyReward", cg);
            Prefab.Tap(daily.buttonClaim, "DailyRewardClaimButton", daily.OnClickedClaim);
            Prefab.Tap(Prefab.Child<RectTransform>(daily.toActivateDesactivate.transform, "x").gameObject, "DailyRewardCloseButton", daily.OnClickedClose);
            var calendar = Prefab.Child<DailyRewards>(hub, "DailyRewards");
            calendar.rewards = new List<Reward>();
            for (int d = 1; d <= 7; d++) calendar.rewards.Add(new Reward { unit = "diamonds", reward = 50 * d });
            calendar.gameObject.AddComponent<IntegrationDailyRewards>();

            grid.buttonGift = Left<ButtonGift>(grid, "GiftButton");
            ((ButtonGift)grid.buttonGift).dailyRewardsInterface = daily;
            var wheelButton = Left<ButtonWheelOfFortune>(grid, "WheelButton");
            grid.buttonWheelOfFortune = wheelButton;
            grid.buttonshop = Left<ButtonLeftMenu>(grid, "HubShopButton");
            grid.buttonshop.GetComponent<Button>().onClick.AddListener(RewardManager.OpenShop);

            var free = Prefab.Child<ButtonGetFreeCoins>(hub, "FreeDiamondsButton");
            free.canvasGroup = free.gameObject.AddComponent<CanvasGroup>();
            Prefab.Leaves(free, free.transform);
            Prefab.Tap(free.gameObject, free.name, free.OnClicked);
            Prefab.Tap(Prefab.Child<RectTransform>(hub, "m").gameObject, "DailyMissionsButton", RewardManager.OpenDailyChallengeManager);
            var chestButton = Prefab.Child<ButtonChestRoomLevelEnd>(hub, "ChestRoomButton");
            Prefab.Tap(chestButton.gameObject, chestButton.name, chestButton.OnClicked);

            var skins = assets.Get<PlayerModelManager>("PlayerModelManager");
            skins.playerskins = new List<ScriptableShopElement>();
            for (int i = 0; i < 4; i++)
            {
                var skin = assets.Get<PlayerSkin>("Skin" + i);
                Assets.Set(skin, "_myName", skin.name);
                skin.orderInList = i;
                skins.playerskins.Add(skin);
            }

            var keys = Prefab.Child<ChessRoomGridKeyTopLeftCorner>(hub, "Keys");
            Prefab.Leaves(keys, keys.transform);
            keys.images = new List<Image>();
            keys.images2 = new List<Image>();
            for (int i = 0; i < 3; i++)
            {
                keys.images.Add(Prefab.Child<Image>(keys.KEYS_PARENT.transform, "key" + i));
                keys.images2.Add(Prefab.Child<Image>(keys.KEYS_PARENT.transform, "keyShadow" + i));
            }

            Set(rm, "gridLeftButtonCanvasReward", grid);
            Set(rm, "dailyRewardsInterface", daily);
            Set(rm, "dailyChallengeManager", Missions(hub, cg));
            Set(rm, "wheelOfFortune", Wheel(hub, cg, wheelButton, skins));
            Set(rm, "shopManager", Shop(hub, cg, skins));
            Set(rm, "PanelEndReward", Panel<PanelEndReward>(hub, "PanelEndReward", cg));
            rm.chessRoomGridKeyTopLeftCorner = keys;
            rm.chestRoomManager = ChestRoom(hub, cg, keys);

            var start = new UnityEvent();
            start.AddListener(rm.OnGameStarted);
            MenuScene.On<AAGameEventListener>(hub.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), start);
            MainScene.On(hub.gameObject, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), SloMoEvents.OnLevelCompleted);
            return rm;
        }

        static DailyChallengeManager Missions(Transform hub, CanvasGroup grid)
        {
            var m = Panel<DailyChallengeManager>(hub, "DailyMissions", grid);
            Prefab.Tap(m.btnClose, "MissionsCloseButton", m.OnClickedClose);
            Prefab.Tap(m.btnClaim, "MissionsClaimButton", m.OnClickedClaim);
            Prefab.Tap(m.btnClaimRV, "MissionsClaimX3Button", m.OnClickedClaimRV);
            m.dailyMissions = new List<DailyMissions>();
            var types = new[] { MISSION_TYPE.PLAY_XXX_LEVELS, MISSION_TYPE.UNLOCK_XXX_SKINS, MISSION_TYPE.PLAY_XXX_LEVELS };
            for (int s = 1; s <= 2; s++)
            {
                var set = Prefab.Child<DailyMissions>(m.toActivateDesactivate.transform, "Missions" + s);
                set.manager = m;
                var rows = new DailyChallenge[3];
                for (int i = 0; i < 3; i++)
                {
                    var row = rows[i] = Prefab.Child<DailyChallenge>(set.transform, "Challenge" + (i + 1));
                    row.canvasGroup = row.gameObject.AddComponent<CanvasGroup>();
                    row.dailyMissions = set;
                    row.MISSION_TYPE = types[i];
                    row.missionNumberTarget = i == 2 ? 2 * s : s;
                    row.coinsToEarn = 50 * (i + 1) * s;
                    Prefab.Leaves(row, row.transform);
                    row.buttonSkip.name = $"Missions{s}Skip{i + 1}";
                }
                (set.dailyChallenge1, set.dailyChallenge2, set.dailyChallenge3) = (rows[0], rows[1], rows[2]);
                if (s == 2) m.dailyMissions[0].nextMission = set;
                m.dailyMissions.Add(set);
            }
            m.currentDailyMissions = m.dailyMissions[0];
            return m;
        }

        static WheelOfFortune Wheel(Transform hub, CanvasGroup grid, ButtonWheelOfFortune button, PlayerModelManager skins)
        {
            var w = Prefab.Child<WheelOfFortune>(hub, "WheelOfFortune");
            w.buttonWheelOfFortune = button;
            w.playerModelManager = skins;
            w.wheelOfFortuneYouEarned = Prefab.Child<WheelOfFortuneYouEarned>(w.transform, "YouEarned");
            w.wheelOfFortuneYouEarned.text = Prefab.Child<TextMeshProUGUI>(w.wheelOfFortuneYouEarned.transform, "text");
            w.wheelOfFortuneYouUnlockedASkin = Prefab.Child<WheelOfFortuneYouUnlockedASkin>(w.transform, "YouUnlockedASkin");
            w.wheelOfFortuneYouUnlockedASkin.image = Prefab.Child<Image>(w.wheelOfFortuneYouUnlockedASkin.transform, "image");
            Panel(w, grid);
            var content = w.toActivateDesactivate.transform;
            w.wheelOfFortuneYouEarned.transform.SetParent(content);
            w.wheelOfFortuneYouUnlockedASkin.transform.SetParent(content);
            var pin = Prefab.Child<RectTransform>(content, "pin");
            pin.localPosition = new Vector3(0, 150, 0);
            w.weel4parts = Slices(content, "Wheel4", 4, pin);
            w.weel3parts = Slices(content, "Wheel3", 3, pin);
            Prefab.Tap(w.buttonSPIN, "WheelSpinButton", w.OnClickedSPIN);
            Prefab.Tap(w.buttonCLOSE, "WheelCloseButton", w.OnClickedCLOSE);
            Prefab.Tap(w.buttonRV, "WheelRVButton", w.OnClickedRewardedVideo);
            return w;
        }

        // A wheel on its own rotor (the spin turns the rotor), its slices' icons on a 100-unit circle.
        static wheel Slices(Transform content, string name, int n, RectTransform pin)
        {
            var rotor = Prefab.Child<RectTransform>(content, name + "Rotor");
            var w = Prefab.Child<wheel>(rotor, name);
            w.pin = pin;
            for (int i = 0; i < n; i++)
            {
                var part = Prefab.Child<WheelPart>(w.transform, name + "Slice" + i);
                Prefab.Leaves(part, part.transform);
                float a = (90 + 360f * i / n) * Mathf.Deg2Rad;
                part.icon.transform.localPosition = new Vector3(100 * Mathf.Cos(a), 100 * Mathf.Sin(a), 0);
                part.iconSkin.transform.localPosition = part.icon.transform.localPosition;
            }
            return w;
        }

        static ShopManager Shop(Transform hub, CanvasGroup grid, PlayerModelManager skins)
        {
            var shop = Prefab.Child<ShopManager>(hub, "Shop");
            shop.buttonBuyShopItem = Prefab.Child<ButtonBuyShopItem>(hub, "BuyButton");
            var tab = Prefab.Child<ButtonShop>(hub, "SkinsTab");
            shop.buttonShopList = new[] { tab };
            shop.currentButtonShop = tab;
            Panel(shop, grid);
            var content = shop.toActivateDesactivate.transform;
            shop.SHOP = shop.toActivateDesactivate;
            var close = Prefab.Child<RectTransform>(content, "x").gameObject;
            Prefab.Tap(close, "ShopCloseButton", shop.CloseStore);

            var buy = shop.buttonBuyShopItem;
            buy.transform.SetParent(content);
            buy.canvasGroup = buy.gameObject.AddComponent<CanvasGroup>();
            buy.closeButton = close;
            buy.textPrice = Prefab.Child<TextMeshProUGUI>(buy.transform, "price");
            Prefab.Tap(buy.gameObject, buy.name, buy.OnClicked);

            tab.transform.SetParent(content);
            tab.shopManager = shop;
            tab.shopName = "Skins";
            tab.canvasGroup = tab.gameObject.AddComponent<CanvasGroup>();
            var list = tab.shopList = Prefab.Child<ShopList>(content, "SkinsList");
            Prefab.Leaves(tab, tab.transform);
            list.shopManager = shop;
            list.playerModelManager = skins;
            list.rectTransform = (RectTransform)list.transform;
            list.rectTransform.sizeDelta = new Vector2(1000, 1000);
            list.gridLayoutGroup = list.gameObject.AddComponent<GridLayoutGroup>();
            list.shopItems = new List<UIShopItem>();
            for (int i = 0; i < skins.playerskins.Count; i++)
            {
                var item = Prefab.Child<UIShopItem>(list.transform, "SkinItem" + i);
                item.shopList = list;
                item.scriptableShopElement = skins.playerskins[i];
                item.infoItem = Prefab.Child<UIInfoItem>(item.transform, "info");
                item.infoItem.shopItem = item;
                item.infoItem.itemPrice = Prefab.Child<ItemPrice>(item.infoItem.transform, "price");
                item.infoItem.button = item.gameObject.AddComponent<Button>();   // the item's own button
                Prefab.Leaves(item.infoItem.itemPrice, item.infoItem.itemPrice.transform);
                Prefab.Leaves(item.infoItem, item.infoItem.transform);
                Prefab.Leaves(item, item.transform);
                Prefab.Tap(item.gameObject, item.name, item.OnClick);
                list.shopItems.Add(item);
            }
            return shop;
        }

        static ChestRoomManager ChestRoom(Transform hub, CanvasGroup grid, ChessRoomGridKeyTopLeftCorner keys)
        {
            var room = Prefab.Child<ChestRoomManager>(hub, "ChestRoom");
            room.chessRoomGridKeyTopLeftCorner = keys;
            Panel(room, grid);
            Prefab.Tap(room.buttonRV, "ChestRoomRVButton", room.OnClickedRV);
            Prefab.Tap(room.buttonClose, "ChestRoomCloseButton", room.OnClickedClose);
            room.chestRoomElementsList = new List<ChestRoomElement>();
            for (int i = 1; i <= 6; i++)
            {
                var chest = Prefab.Child<ChestRoomElement>(room.toActivateDesactivate.transform, "HubChest" + i);
                chest.manager = room;
                Prefab.Leaves(chest, chest.transform);
                Prefab.Tap(chest.gameObject, chest.name, chest.OnClicked);
                room.chestRoomElementsList.Add(chest);
            }
            return room;
        }

        static T Panel<T>(Transform hub, string name, CanvasGroup grid) where T : RewardManagerElement =>
            Panel(Prefab.Child<T>(hub, name), grid);

        // A panel: its canvas group on its object, its content (opened and closed) holding the rest.
        static T Panel<T>(T el, CanvasGroup grid) where T : RewardManagerElement
        {
            el.canvasGroup = el.gameObject.AddComponent<CanvasGroup>();
            el.gridRewardButtonLeft = grid;
            el.recttransformToAnimate = Prefab.Child<RectTransform>(el.transform, el.name + "Content");
            el.toActivateDesactivate = el.recttransformToAnimate.gameObject;
            Prefab.Leaves(el, el.recttransformToAnimate);
            return el;
        }

        static T Left<T>(GridLeftButtonCanvasReward grid, string name) where T : ButtonLeftMenu
        {
            var b = Prefab.Child<T>(grid.transform, name);
            b.canvasGroup = b.gameObject.AddComponent<CanvasGroup>();
            Prefab.Leaves(b, b.transform);
            Prefab.Tap(b.gameObject, name, b.OnClicked);
            return b;
        }

        static void Set(Object target, string field, object value) => Assets.Set(target, field, value);

        // What the hub shows for the `state` command: its diamond counter, key corner and worn skin.
        public static string State() => RewardManager.instance == null ? null : $"hub: diamonds {RewardManager.instance.textDiamond.text}; keys {RewardManager.instance.chessRoomGridKeyTopLeftCorner.keyCount}; skin {Resources.FindObjectsOfTypeAll<PlayerSkin>().FirstOrDefault(s => s.isInUse)?.name ?? "none"}";
    }
}
