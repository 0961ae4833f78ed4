// The skins shop (issue 10), in the menu canvas and kept across loads with it: the catalogue as
// Resources "Data" (two categories - "Climbers", the GameManager's skinShopCategory, three skins
// paid in coins at a rising price; "Specials", two skins unlocked by a rewarded video), the Shop,
// the shop screen (ShopView, its paged scroll rect with a page per category, the category tabs
// and arrows, the buy, video and close buttons) and the home screen's meta buttons (shop, wheel,
// free chest) revealed by ButtonMetasVisibilityHandler. The shop button is shown as each level is
// built (its own checks: level 2 on, game not started) and hidden when the game starts.
using System.Collections.Generic;
using TalroDor.Internal;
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
        public static readonly string[] ClimberSkins = { "Red", "Blue", "Gold" }, SpecialSkins = { "Ninja", "Robot" };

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
            var climbers = Category(assets.Get<CategoryData>("skinShopCategory"), "Climbers", coinPayment, 100, ClimberSkins);
            var specials = Category(ScriptableObject.CreateInstance<CategoryData>(), "Specials", videoPayment, 200, SpecialSkins);
            var shopData = Data(ScriptableObject.CreateInstance<ShopData>(), "ShopData");
            shopData.categories = new List<CategoryData> { climbers, specials };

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
            var categories = shopData.categories;
            for (int i = 0; i < categories.Count; i++)
            {
                int index = i;
                var tab = Button(view.panel.transform, "ShopTab" + categories[i].name, () => tabs.OnCategoryClicked(index));
                tabs.CategoryPositions.Add((RectTransform)tab.transform);
                var label = tab.gameObject.AddComponent<TextMeshProUGUI>();
                label.text = categories[i].name;
                tabs.CategoryTexts.Add(label);
                tab.transform.position = new Vector3(200 * i, 0, 0);

                var page = Prefab.Child<ShopPage>(view.panel.transform, "ShopPage" + categories[i].name);
                page.category = categories[i];
                page.skinsText = Prefab.Child<TextMeshProUGUI>(page.transform, "Skins");
                page.priceText = Prefab.Child<TextMeshProUGUI>(page.transform, "Price");
                page.currencyIcon = Prefab.Child<Image>(page.transform, "CurrencyIcon");
                view.scrollRect.pages.Add(page);
            }
            tabs.LeftButton = Button(view.panel.transform, "ShopLeftArrow", tabs.OnLeftArrowClicked);
            tabs.RightButton = Button(view.panel.transform, "ShopRightArrow", tabs.OnRightArrowClicked);
            Button(view.panel.transform, "ShopClose", view.Hide);
            Button(view.scrollRect.pages[0].transform, "ShopBuyWithCoins", shop.RequestPurchase);
            var video = view.scrollRect.pages[1].gameObject.AddComponent<RVOnlyButton>();
            video.buttonPicker = Button(video.transform, "ShopUnlockWithVideo", video.ShowRewardedVideo);

            // The home screen's meta buttons, each on its own canvas.
            var metas = Prefab.Child<ButtonMetasVisibilityHandler>(canvas, "MetaButtons");
            assets.Get<GlobalBool>("ShopABTest").value = true;
            metas.shopButton = MetaButton<ShopButton>(metas.transform, "ShopButton", null);
            metas.shopButton.category = climbers;
            metas.shopButton.text = metas.shopButton.gameObject.AddComponent<TextMeshProUGUI>();
            metas.shopButton.Notification = Prefab.Child<RectTransform>(metas.shopButton.transform, "ShopButtonBadge").gameObject;
            assets.Wire(metas.shopButton);
            metas.shopButton.GetComponent<Button>().onClick.AddListener(metas.shopButton.DisplayShop);
            metas.buttonWOF = MetaButton<ButtonWOF>(metas.transform, "ButtonWOF", b => b.ShowWheelOfFortune());
            metas.freeChestButton = MetaButton<FreeChestButton>(metas.transform, "FreeChestButton", b => b.ShowFreeChest());
            MainScene.On(metas.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), metas.shopButton.ShowButton);
            MainScene.On(metas.gameObject, assets.Get<AAGameEventBool>("gameHasStartedEvent"), b => metas.shopButton.HideButton());
        }

        static T Data<T>(T asset, string name) where T : Object
        {
            asset.name = name;
            Resources.Register("Data/" + name, asset);
            return asset;
        }

        static CategoryData Category(CategoryData category, string name, Payment payment, int firstId, string[] skins)
        {
            category.name = name;
            var sub = Data(ScriptableObject.CreateInstance<SubCategorySkinData>(), name + "Skins");
            sub.id = firstId;
            sub.payment = payment;
            sub.skins = new List<Skin>();
            for (int i = 0; i < skins.Length; i++)
            {
                var skin = Data(ScriptableObject.CreateInstance<Skin>(), skins[i]);
                skin.id = firstId + 1 + i;
                skin.previewPrefab = Engine.Asset(() => new GameObject(skin.name + " body"));
                skin.shoe = Engine.Asset(() => new GameObject(skin.name + " shoe"));
                sub.skins.Add(skin);
            }
            category.subCategories = new List<SubCategoryData> { sub };
            return Data(category, name);
        }

        static Button Button(Transform parent, string name, UnityAction onClick)
        {
            var button = Prefab.Child<Button>(parent, name);
            button.onClick.AddListener(onClick);
            return button;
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
