// The daily reward, built in the loading scene and kept across the loads: the session
// and day counter (TimeManager), the item particles, the CycleController with its cycle (six days:
// five of coins, the sixth a skin of its sub-category, as Resources "Data") and the CyclePopup with
// its day rows, its claim button and its x3 rewarded-video button. Remote configs are off.
using System.Collections.Generic;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.DailyReward;
using TalraTia.Tool.DalmevanTuneHelper;
using TalraTia.Tool.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class DailyRewardScene
    {
        static T Data<T>(string name, int id) where T : ScriptableObject
        {
            var so = ScriptableObject.CreateInstance<T>();
            so.name = name;
            if (so is Item item) item.id = id;
            if (so is Pack pack) pack.id = id;
            Resources.Register("Data/" + name, so);
            return so;
        }

        static CycleData Cycle()
        {
            Resources.Register(DalmevanTuneSettings.dataPath, ScriptableObject.CreateInstance<DalmevanTuneSettingsData>());
            var coins = Resources.Load<Currency>("Data/Coins");
            var skin = Data<Skin>("DailySkin", 1201);
            var cycle = ScriptableObject.CreateInstance<CycleData>();
            cycle.name = "CycleData";
            cycle.baseValue = 30;
            cycle.dailyIncreaseValue = 30;
            cycle.claimMultiplier = 3;
            cycle.mainCurrency = coins;
            cycle.subCategory = ScriptableObject.CreateInstance<SubCategorySkinData>();
            cycle.subCategory.skins = new List<Skin> { skin };
            var days = new List<DailyReward>();
            for (int day = 1; day <= 6; day++)
            {
                var reward = Data<Reward>("DailyReward" + day, 1200 + day);
                reward.contents.Add(new PackContent(day == 6 ? skin.id : coins.id, 0));
                days.Add(new DailyReward { reward = reward, isSkinReward = day == 6 });
            }
            Assets.Set(cycle, "dailyRewards", days);
            return cycle;
        }

        /// <summary>Builds the kept daily-reward canvas (inside the loading scene's builder).</summary>
        public static CycleController Build(Assets assets)
        {
            var canvas = new GameObject("DailyRewardCanvas", typeof(RectTransform));
            canvas.AddComponent<DontDestroyMeOnLoad>();
            canvas.AddComponent<TimeManager>();
            Prefab.Child<ItemParticlesAnimator>(canvas.transform, "ItemParticlesAnimator");
            var controller = Prefab.Child<CycleController>(canvas.transform, "CycleController");
            controller.cycleData = Cycle();

            var popup = Prefab.Child<CyclePopup>(canvas.transform, "DailyRewardPopup");
            popup.m_Group = popup.gameObject.AddComponent<CanvasGroup>();
            popup.cycleController = controller;
            controller.cyclePopup = popup;
            popup.dailyItemPrefab = Engine.Asset(() => Prefab.Fill(assets, Prefab.Child<DailyItem>(null, "DailyItem")));
            popup.buttonClaim = Prefab.Child<ButtonStandard>(popup.transform, "ClaimDailyReward");
            popup.buttonRV = Prefab.Child<ButtonRV>(popup.transform, "ClaimDailyRewardX3");
            var claimer = Prefab.Child<ItemClaimer>(popup.transform, "DailySkinClaimer");
            claimer.button = Prefab.Child<Button>(claimer.transform, "ClaimDailySkin");
            claimer.gameObject.SetActive(false);
            popup.itemClaimer = claimer;
            popup.itemAnimationScriptable = ScriptableObject.CreateInstance<ItemAnimationData>();
            popup.itemAnimationScriptable.itemId = controller.cycleData.mainCurrency.id;
            popup.itemAnimationScriptable.particlePrefab = Engine.Asset(() => new GameObject("CoinParticle", typeof(RectTransform)));
            Prefab.Fill(assets, popup);
            foreach (var b in new ButtonHandler[] { popup.buttonClaim, popup.buttonRV })
                b.button = b.GetComponent<Button>();
            popup.buttonClaim.button.onClick.AddListener(controller.Collect);
            popup.buttonRV.onRewardedVideoCompleted.AddListener(controller.OnRVCompleted);
            return controller;
        }
    }
}
