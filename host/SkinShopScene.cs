// The root-folder skin inventory and key bank (kept across loads; a reload's copies
// destroy themselves), the skin shop screen with its coin, RV and chest grids, pages and slots,
// the chest-room entry, controller and UI with its chests, and the reward animator, as the main
// scene held them. OpenShop and OpenView have no caller in the game's code: two opening buttons
// call them, as inspector-wired buttons would; the chest room's opens only when the key bank's
// HasEnoughKey says so. Cloned slots and chests get distinct names for `tap`.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the skin inventory, the key bank and the skin shop and chest room screens into the
    /// scene being loaded. Build is the entry point; Shop and ChestRoom return the objects that the
    /// two opening buttons drive.
    /// </summary>
    public static class SkinShopScene
    {
        /// <summary>
        /// The frame number in each line shows the order of events in the console output.
        /// </summary>
        static void Log(string s) => Console.WriteLine($"[host] frame {Time.frameCount}: {s}");

        /// <summary>
        /// Short alias for Prefab.Child, used for every named child below; a null parent is passed
        /// for the prefab roots built inside Engine.Asset.
        /// </summary>
        static T C<T>(Transform parent, string name) where T : Component => Prefab.Child<T>(parent, name);

        /// <summary>Builds the objects in the scene being loaded (call inside a scene builder).</summary>
        public static void Build(Assets assets)
        {
            var skins = assets.Get<SkinParameter>("SkinParameter");
            // The catalogue is added only when the asset's list is empty, so building again over
            // the same SkinParameter does not append a second set of eight skins.
            if (skins.skins.Count == 0) Catalogue(skins);
            var inventory = new GameObject("InventoryManager").AddComponent<InventoryManager>();
            inventory.SkinParameter = skins;
            inventory.Unlocker = inventory.gameObject.AddComponent<InventoryUnlock>();
            new GameObject("KeysManager").AddComponent<KeysManager>();

            // The shop, the chest room entry, its UI and the reward animator all share this one
            // canvas.
            var canvas = new GameObject("SkinShopCanvas", typeof(RectTransform), typeof(Canvas)).transform;
            var shop = Shop(assets, canvas);
            // The chest room UI comes back through the out parameter because the chest room button
            // below walks its chests.
            var entry = ChestRoom(assets, canvas, out var ui);
            // The shop's skin display: what the game shows, as the screen would.
            shop.OnSkinChanged += s => Log($"skin shop shows {s.id} ({(s.unlocked ? "owned" : "locked")}), worn {InventoryManager.instance.GetCurrentSkin().id}");
            Prefab.Button(canvas, "OpenSkinShop", () =>
            {
                shop.OpenShop(() => Log("skin shop closed"));
                // Renaming happens on every opening, after OpenShop, on the slots the grids hold
                // at that moment. For example, the red skin's slot becomes Slot_red.
                foreach (var grid in shop.Grids)
                    foreach (var slot in grid.SkinSlots) slot.name = "Slot_" + slot.skin.id;
                Log("skin shop opened, current skin " + InventoryManager.instance.GetCurrentSkin().id);
                // What each slot draws: its icon, or its locked icon for a skin not owned.
                foreach (var grid in shop.Grids) Log($"  {grid.name}: {string.Join(", ", grid.SkinSlots.Select(s => s.icon.overrideSprite.name))}");
            });
            Prefab.Button(canvas, "OpenChestRoom", () =>
            {
                var keys = KeysManager.Instance;
                // Without enough keys the room stays closed, and the count and the number needed
                // are logged instead.
                if (!keys.HasEnoughKey()) { Log($"chest room: {keys.CurrentKeys}/{keys.KeysNeededToOpen} keys, not enough"); return; }
                entry.OpenView(() => Log($"chest room closed, {keys.CurrentKeys} key(s) left"));
                int n = 0;
                // GetComponentsInChildren with true also returns inactive chests. n counts every
                // chest, because ++n sits in the condition.
                foreach (var chest in ui.GetComponentsInChildren<ChestUI>(true))
                    if (chest.name != "PPChest" + ++n)
                    {
                        // What an opened chest shows: its prize's icon and amount.
                        var (img, amount) = ((Image)Assets.Field(typeof(ChestUI), "_RewardImage").GetValue(chest), (Text)Assets.Field(typeof(ChestUI), "_amountText").GetValue(chest));
                        // The log fires only while the reward image is active. The image and
                        // amount text are read from ChestUI's private fields once per chest, when
                        // the listener is added.
                        chest.GetComponent<Button>().onClick.AddListener(() => { if (img.gameObject.activeSelf) Log($"{chest.name} shows {img.sprite.name} {amount.text}"); });
                        chest.name = "PPChest" + n;
                    }
                Log($"chest room entry opened with {keys.CurrentKeys} keys");
            });
        }

        /// <summary>
        /// Eight skins: four bought with currency, with classic as the only default, two RV skins
        /// needing 3 and 2 videos, and two chest skins.
        /// </summary>
        static void Catalogue(SkinParameter p)
        {
            // rv defaults to 0, so only the RV skins carry a video count. Each sprite is named
            // after the skin id, with " locked" on the locked one, so a logged sprite name shows
            // both the skin and its state.
            void Add(string id, SkinType type, bool isDefault = false, int rv = 0) => p.skins.Add(new SkinParameter.Skin
            {
                id = id, skinType = type, defaultSkin = isDefault, RVNeeded = rv,
                icon = new Sprite { name = id }, lockedIcon = new Sprite { name = id + " locked" },
            });
            Add("classic", SkinType.Currency, true);
            Add("red", SkinType.Currency);
            Add("blue", SkinType.Currency);
            Add("green", SkinType.Currency);
            Add("gold", SkinType.RV, rv: 3);
            Add("silver", SkinType.RV, rv: 2);
            Add("pirate", SkinType.CHEST);
            Add("ninja", SkinType.CHEST);
            p.RandomSkinCost = new[] { 250, 500, 1000 };
            p.RVCurrencyGain = 100;
        }

        static SkinShopManager Shop(Assets assets, Transform canvas)
        {
            // The slot template is built through Engine.Asset. RVFX is used only after
            // Prefab.Fill, and a tap on a slot calls UseSkin.
            var slotPrefab = Engine.Asset(() =>
            {
                var s = C<SkinSlot>(null, "SkinSlot");
                Prefab.Fill(assets, s);
                s.RVFX.AddComponent<CanvasGroup>();
                s.gameObject.AddComponent<Button>().onClick.AddListener(s.UseSkin);
                return s;
            });
            var shop = C<SkinShopManager>(canvas, "SkinShop");
            shop.m_Group = shop.gameObject.AddComponent<CanvasGroup>();
            // The shop starts invisible and ignores input until it is opened.
            shop.m_Group.alpha = 0f;
            shop.m_Group.interactable = shop.m_Group.blocksRaycasts = false;
            shop.SkinSlotPrefab = slotPrefab;
            Prefab.Fill(assets, shop);
            var scroll = shop.ScrollPanelManager;
            // The scroll manager's private view and content transforms are reached by reflection.
            // The view is sized to 1080 by 1600, and the three grids are built under the content.
            var view = (RectTransform)Assets.Field(typeof(ScrollPanelManager), "_SizeReferentView").GetValue(scroll);
            view.sizeDelta = new Vector2(1080, 1600);
            var content = (RectTransform)Assets.Field(typeof(ScrollPanelManager), "_scrollPanelTransform").GetValue(scroll);

            var coin = Grid<SkinShopCoinGrid>(assets, content, "CoinGrid", SkinType.Currency);
            // The buy button is renamed so that it can be found by name.
            coin.GemsButton.name = "SkinShopBuy";
            coin.GemsButton.onClick.AddListener(coin.OnBuyClicked);
            RV(coin.RvButton, "CoinGridRV");
            var rv = Grid<SkinShopRVGrid>(assets, content, "RVGrid", SkinType.RV);
            RV(rv.RvButton, "RVGridRV");
            var chest = Grid<SkinShopChestGrid>(assets, content, "ChestGrid", SkinType.CHEST);
            // Keys[i] and KeyAnims[i] stay index-matched: each key image gets its own KeyAnim
            // child.
            for (int i = 0; i < 3; i++)
            {
                chest.Keys.Add(C<Image>(chest.transform, "Key" + i));
                chest.KeyAnims.Add(C<Animator>(chest.Keys[i].transform, "KeyAnim"));
            }
            shop.Grids.AddRange(new SkinShopGrid[] { coin, rv, chest });
            // The screens are listed in the same order as Grids (coin, RV, chest), so scroll index
            // 0 is the coin grid.
            Assets.Set(scroll, "_screensTransforms", new[] { (RectTransform)coin.transform, (RectTransform)rv.transform, (RectTransform)chest.transform });

            var pages = C<SkinPages>(shop.transform, "SkinPages");
            pages.ScrollPanelManager = scroll;
            pages.PageMarker = C<RectTransform>(pages.transform, "PageMarker").gameObject;
            // A Dot child is created under the page marker.
            C<RectTransform>(pages.PageMarker.transform, "Dot");
            Prefab.Fill(assets, C<SkinUI>(shop.transform, "SkinUI"));
            // Prev and next step the scroll index with false and true.
            Prefab.Button(shop.transform, "ShopPagePrev", () => scroll.ChangeScrollIndex(false));
            Prefab.Button(shop.transform, "ShopPageNext", () => scroll.ChangeScrollIndex(true));
            Prefab.Button(shop.transform, "SkinShopClose", shop.Close);
            return shop;
        }

        /// <summary>
        /// The skin type is set before Prefab.Fill, and Fill's return value is handed back as the
        /// typed grid.
        /// </summary>
        static T Grid<T>(Assets assets, Transform content, string name, SkinType type) where T : SkinShopGrid
        {
            var grid = C<T>(content, name);
            grid.ChildsSkinType = type;
            return Prefab.Fill(assets, grid);
        }

        /// <summary>
        /// Each RV button gets a distinct name, CoinGridRV or RVGridRV, because two grids have one.
        /// </summary>
        static void RV(RVShopButton rv, string name)
        {
            rv.ClickButton.name = name;
            rv.ClickButton.onClick.AddListener(rv.OnClick);
        }

        static ChestRoomEntry ChestRoom(Assets assets, Transform canvas, out PPChestRoomUI ui)
        {
            var entry = C<ChestRoomEntry>(canvas, "ChestRoomEntry");
            // The entry is hidden and takes no input until it is opened, like the shop.
            entry.m_Group = entry.gameObject.AddComponent<CanvasGroup>();
            entry.m_Group.alpha = 0f;
            entry.m_Group.interactable = entry.m_Group.blocksRaycasts = false;
            Prefab.Fill(assets, entry);
            Prefab.Button(entry.transform, "ChestRoomEntryButton", entry.OnButtonClicked);

            var config = assets.Get<ChestRoomPrizeConfig>("ChestRoomPrizeConfig");
            // The null-conditional makes a null prize array compare as not above zero. Both a null
            // and an empty array therefore get the defaults below, while a filled config is left
            // alone.
            if (!(config._GeneralPrizes?.Length > 0))
            {
                // Fetches the named prize asset and overwrites its award type, value and icon. The
                // icon's name is the prize name.
                ChestRoomPrize Prize(string name, ChestAwards type, int value)
                {
                    var p = assets.Get<ChestRoomPrize>(name);
                    p._awardType = type; p._Value = value; p._Icon = new Sprite { name = name };
                    return p;
                }
                config._GeneralPrizes = new[] { Prize("Gems10", ChestAwards.BaseCurrency, 10), Prize("Gems25", ChestAwards.BaseCurrency, 25), Prize("Gems50", ChestAwards.BaseCurrency, 50) };
                config._GuaranteedPrize = Prize("SkinPrize", ChestAwards.Skin, 1);
                config._DefaultPrize = Prize("Gems250", ChestAwards.BaseCurrency, 250);
            }

            // Chest template. Its private highlight, chest and particle objects, texts, animator
            // and spawn point are set by field name, and a tap calls ChestClick.
            var chestPrefab = Engine.Asset(() =>
            {
                var c = C<PPChestUI>(null, "Chest");
                foreach (var f in new[] { "_Highlight", "_Chest", "_RewardParticle" })
                    Assets.Set(c, f, C<RectTransform>(c.transform, f).gameObject);
                Assets.Set(c, "_amountText", C<Text>(c.transform, "_amountText"));
                Assets.Set(c, "_RewardImage", C<Image>(c.transform, "_RewardImage"));
                Assets.Set(c, "_chestAnim", c.gameObject.AddComponent<Animator>());
                Assets.Set(c, "_gemIcon", new Sprite { name = "gem" });
                Assets.Set(c, "_spawnPosition", c.transform);
                c.gameObject.AddComponent<Button>().onClick.AddListener(c.ChestClick);
                return c;
            });
            var controller = new GameObject("PPChestController").AddComponent<PPChestController>();
            ui = C<PPChestRoomUI>(canvas, "ChestRoomUI");
            Assets.Set(controller, "_chestRoomPrizeConfig", config);
            // The controller and the UI hold references to each other.
            Assets.Set(controller, "_chestRoomUI", ui);
            Assets.Set(controller, "_chestRoomCamera", C<Camera>(controller.transform, "ChestRoomCamera").gameObject);
            Assets.Set(ui, "_chestPrefab", chestPrefab);
            Assets.Set(ui, "_chestController", controller);
            Assets.Set(ui, "_keysPanel", C<PPKeyPanel>(ui.transform, "KeysPanel"));
            // Nine chests.
            Assets.Set(ui, "_chestCount", 9);
            Prefab.Fill(assets, ui);
            // The key panel is read back from the field set a few lines above and filled after the
            // UI.
            Prefab.Fill(assets, (PPKeyPanel)Assets.Field(typeof(ChestRoomUI), "_keysPanel").GetValue(ui));
            ((Button)Assets.Field(typeof(ChestRoomUI), "_continueButton").GetValue(ui)).onClick.AddListener(controller.ContinueButtonClick);
            ((Button)Assets.Field(typeof(ChestRoomUI), "_exitButton").GetValue(ui)).onClick.AddListener(controller.ContinueButtonClick);
            ((Button)Assets.Field(typeof(ChestRoomUI), "_getMoreKeysButton").GetValue(ui)).onClick.AddListener(controller.RVButtonClick);
            // The chest room buttons are renamed only after their listeners are attached.
            foreach (var (f, n) in new[] { ("_continueButton", "ChestRoomContinue"), ("_exitButton", "ChestRoomExit"), ("_getMoreKeysButton", "ChestRoomMoreKeys") })
                ((Button)Assets.Field(typeof(ChestRoomUI), f).GetValue(ui)).name = n;

            var animator = C<OldGenericRewardAnimator>(canvas, "OldGenericRewardAnimator");
            // Reward items are laid out on the animator's own transform. The icon and text
            // templates are built lazily through Engine.Asset.
            animator.references.DefaultLayer = (RectTransform)animator.transform;
            animator.references.BaseItem = Engine.Asset(() =>
            {
                var item = C<ImageAnimationItem>(null, "RewardIcon");
                item.Tr = (RectTransform)item.transform;
                item.Img = C<Image>(item.transform, "Img");
                return item;
            });
            animator.references.BaseText = Engine.Asset(() =>
            {
                var text = C<TextAnimatedItem>(null, "RewardText");
                text.Tr = (RectTransform)text.transform;
                text.Text = text.gameObject.AddComponent<TextMeshProUGUI>();
                return text;
            });
            return entry;
        }
    }
}
