// The skins shop, in the menu canvas and kept across loads with it: the catalogue as
// Resources "Data" (two categories: "Climbers", the GameManager's skinShopCategory, with three
// skins paid in coins at a rising price and two unlocked by a rewarded video; "Specials", two
// skins paid in coins), the Shop, the shop screen (ShopView, its paged scroll rect with a page per
// subcategory, the tabs and arrows, each page's buy or video button, the close button) and the
// home screen's meta buttons (shop, wheel, free chest) revealed by ButtonMetasVisibilityHandler.
// The shop button is shown as each level is built (its own checks: level 2 on, game not started)
// and hidden when the game starts.
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalraTia.Tech.Items;
using TalraTia.Tool.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class ShopScene
    {
        public static void Build(Assets assets, Transform canvas)
        {
            var coins = Resources.Load<Currency>("Data/Coins");
            var coinPayment = Data(ScriptableObject.CreateInstance<PaymentCurrency>(), "CoinsPayment");
            coinPayment.id = "coins";
            coinPayment.currency = coins;
            coinPayment.basePrice = 50;
            coinPayment.priceIncrement = 50;
            var videoPayment = Data(ScriptableObject.CreateInstance<PaymentRV>(), "VideoPayment");
            videoPayment.id = "rv";
            var specialPayment = Data(ScriptableObject.CreateInstance<PaymentCurrency>(), "SpecialsPayment");
            specialPayment.id = "specials";
            specialPayment.currency = coins;
            specialPayment.basePrice = 300;
            var climbers = Category(assets.Get<CategoryData>("skinShopCategory"), "Climbers",
                Sub("ClimbersCoins", coinPayment, 100, "Red", "Blue", "Gold"), Sub("ClimbersVideo", videoPayment, 200, "Ninja", "Robot"));
            var specials = Category(ScriptableObject.CreateInstance<CategoryData>(), "Specials", Sub("SpecialsCoins", specialPayment, 300, "Crown", "Cape"));
            var shopData = Data(ScriptableObject.CreateInstance<ShopData>(), "ShopData");
            shopData.categories = new List<CategoryData> { climbers, specials };
            Props.Menu(assets, climbers, canvas);

            var shop = new GameObject("Shop").AddComponent<Shop>();
            shop.transform.SetParent(canvas);
            shop.shopData = shopData;

            // The shop screen: its panel opens with the view; the tabs, pages and buttons are in it.
            var view = Prefab.Child<ShopView>(canvas, "ShopView");
            view.panel = Prefab.Child<RectTransform>(view.transform, "ShopPanel").gameObject;
            view.m_Group = view.panel.AddComponent<CanvasGroup>();
            view.panel.SetActive(false);
            var tabs = view.gameObject.AddComponent<ShopCategoryScrolling>();
            tabs.CategorySelection = Prefab.Child<RectTransform>(view.panel.transform, "CategorySelection");
            tabs.CategoryPositions = new List<RectTransform>();
            tabs.CategoryTexts = new List<TextMeshProUGUI>();
            tabs.InactiveTextColor = Color.grey;
            view.scrollRect = view.gameObject.AddComponent<PagedScrollRect>();
            foreach (var category in shopData.categories)
                foreach (SubCategorySkinData sub in category.subCategories)
                {
                    int index = view.scrollRect.pages.Count;
                    var tab = Prefab.Button(view.panel.transform, "ShopTab" + sub.name, () => tabs.OnCategoryClicked(index));
                    tabs.CategoryPositions.Add((RectTransform)tab.transform);
                    var label = tab.gameObject.AddComponent<TextMeshProUGUI>();
                    label.text = sub.name;
                    tabs.CategoryTexts.Add(label);
                    tab.transform.position = new Vector3(200 * index, 0, 0);

                    var page = Prefab.Child<ShopPage>(view.panel.transform, "ShopPage" + sub.name);
                    page.category = category;
                    page.subCategory = sub;
                    page.skinsText = Prefab.Child<TextMeshProUGUI>(page.transform, "Skins");
                    page.priceText = Prefab.Child<TextMeshProUGUI>(page.transform, "Price");
                    page.currencyIcon = Prefab.Child<Image>(page.transform, "CurrencyIcon");
                    view.scrollRect.pages.Add(page);
                    if (sub.payment is PaymentRV)
                    {
                        var video = page.gameObject.AddComponent<RVOnlyButton>();
                        video.buttonPicker = Prefab.Button(page.transform, "ShopVideo" + sub.name, video.ShowRewardedVideo);
                        view.OnShow += video.UpdateValue;
                    }
                    else
                        Prefab.Button(page.transform, "ShopBuy" + sub.name, shop.RequestPurchase);
                }
            tabs.LeftButton = Prefab.Button(view.panel.transform, "ShopLeftArrow", tabs.OnLeftArrowClicked);
            tabs.RightButton = Prefab.Button(view.panel.transform, "ShopRightArrow", tabs.OnRightArrowClicked);
            Prefab.Button(view.panel.transform, "ShopClose", view.Hide);

            // The home screen's meta buttons, each on its own canvas.
            var metas = Prefab.Child<ButtonMetasVisibilityHandler>(canvas, "MetaButtons");
            assets.Get<GlobalBool>("ShopABTest").value = true;
            assets.Get<GlobalBool>("_ABT_103_TestingMeta").value = true; // the wheel and free chest shown from level 2
            metas.shopButton = MetaButton<ShopButton>(metas.transform, "ShopButton", null);
            metas.shopButton.category = climbers;
            metas.shopButton.text = metas.shopButton.gameObject.AddComponent<TextMeshProUGUI>();
            metas.shopButton.Notification = Prefab.Child<RectTransform>(metas.shopButton.transform, "ShopButtonBadge").gameObject;
            assets.Wire(metas.shopButton);
            metas.shopButton.GetComponent<Button>().onClick.AddListener(metas.shopButton.DisplayShop);
            metas.buttonWOF = MetaButton<ButtonWOF>(metas.transform, "ButtonWOF", b => b.ShowWheelOfFortune());
            metas.freeChestButton = MetaButton<FreeChestButton>(metas.transform, "FreeChestButton", b => b.ShowFreeChest());
            // The meta buttons shown by level and AB test when a level's GameManager starts, hidden
            // when the game starts.
            var visibility = metas.gameObject.AddComponent<DalmevanTuneButtonsVisibility>();
            Assets.Set(visibility, "_currentLevel", assets.Get<CurrentLevel>(""));
            Assets.Set(visibility, "_shopButton", metas.shopButton);
            Assets.Set(visibility, "_buttonWOF", metas.buttonWOF);
            Assets.Set(visibility, "_freeChestButton", metas.freeChestButton);
            Assets.Set(visibility, "_questsButton", QuestsScene.Button(assets, metas.transform));
            MainScene.On(metas.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), visibility.OnGameManagerStarted);
            MainScene.On(metas.gameObject, assets.Get<AAGameEventBool>("gameHasStartedEvent"), visibility.OnGameStarted);
        }

        static T Data<T>(T asset, string name) where T : Object
        {
            asset.name = name;
            Resources.Register("Data/" + name, asset);
            return asset;
        }

        static CategoryData Category(CategoryData category, string name, params SubCategoryData[] subCategories)
        {
            category.name = name;
            category.subCategories = new List<SubCategoryData>(subCategories);
            return Data(category, name);
        }

        static SubCategorySkinData Sub(string name, Payment payment, int firstId, params string[] skins)
        {
            var sub = Data(ScriptableObject.CreateInstance<SubCategorySkinData>(), name);
            sub.id = firstId;
            sub.payment = payment;
            sub.skins = new List<Skin>();
            for (int i = 0; i < skins.Length; i++)
            {
                var skin = Data(ScriptableObject.CreateInstance<Skin>(), skins[i]);
                skin.id = firstId + 1 + i;
                // The climber's body model, which takes the body's place with its Player collider.
                skin.previewPrefab = Engine.Asset(() => { var body = new GameObject(skin.name + " body", typeof(BoxCollider)); body.tag = "Player"; return body; });
                skin.shoe = Engine.Asset(() => new GameObject(skin.name + " shoe"));
                sub.skins.Add(skin);
            }
            return sub;
        }


        static T MetaButton<T>(Transform parent, string name, System.Action<T> onClick) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(Button));
            go.transform.SetParent(parent);
            var c = go.AddComponent<T>();
            Assets.Set(c, "canvas", go.GetComponent<Canvas>());
            Assets.Set(c, "graphicRaycaster", go.GetComponent<GraphicRaycaster>());
            if (onClick != null) go.GetComponent<Button>().onClick.AddListener(() => onClick(c));
            return c;
        }
    }
}
