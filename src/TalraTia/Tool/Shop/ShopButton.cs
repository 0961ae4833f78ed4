/*
 * Drives a shop entry button. It opens one shop category and shows a badge when the main currency
 * covers the price of a currency-paid skin subcategory that still has an uncollected skin. It
 * shows and hides itself by toggling its Canvas and GraphicRaycaster together. When the ShopABTest
 * flag is off, the whole object is deactivated in both Awake and OnEnable. Each entry point
 * fetches the Shop singleton again if it is missing, so an early call that finds no shop is
 * retried on the next call.
 */
namespace TalraTia.Tool.Shop
{
    using TalroDor.Internal;
    using TalroDor.Internal.Settings;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShopButton : MonoBehaviour
    {
        [SerializeField]
        private CurrentLevel currentLevel;

        [SerializeField]
        private GlobalBool gameHasStarted;
        public TextMeshProUGUI text;
        public CategoryData category;
        public GlobalBool ShopABTest;
        public GameObject Notification;
        [SerializeField]
        private Canvas canvas;
        public GraphicRaycaster graphicRaycaster;
        private Shop shop;
        private bool initialized;


        /// <summary>
        /// Enables drawing and clicks without the level and game-state checks that ShowButton
        /// applies.
        /// </summary>
        public void DOEnableCanvas()
        {
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        private void OnEnable()
        {
            if (!ShopABTest.value)
            {
                this.gameObject.SetActive(false);
                return;
            }

            RefreshNotification();
        }

        private void Awake()
        {
            // The badge starts hidden until RefreshNotification decides otherwise.
            Notification.gameObject.SetActive(false);
            if (!ShopABTest.value)
            {
                this.gameObject.SetActive(false);
            }

            shop = TalraTia.Tech.SingletonMB<Shop>.Instance;
            if(text != null && category != null)
            {
                text.text = category.name;
            }
            initialized = true;
        }

        public void DisplayShop()
        {
            if (shop == null)
            {
                shop = TalraTia.Tech.SingletonMB<Shop>.Instance;
            }

            if (shop)
            {
                shop.ShowCategory(category);
            }
            // Opening the shop clears the badge, and it stays cleared until the next OnEnable
            // refresh.
            Notification.SetActive(false);
        }

        private void RefreshNotification()
        {
            if (shop == null)
            {
                shop = TalraTia.Tech.SingletonMB<Shop>.Instance;
            }

            // If the shop is missing or not initialized, the badge keeps whatever state it already
            // had.
            if (shop != null && shop.IsInitialized)
            {
                TalraTia.Tech.Items.PaymentCurrency paymentCurrency = null;
                bool noSkinCollecteFound = false;
                // The search stops after the first category that yields a currency payment. Within
                // that category, a later matching skin subcategory overwrites the payment of an
                // earlier one.
                foreach (var cat in shop.shopData.categories)
                {
                    foreach (var subCat in cat.subCategories)
                    {
                        if (subCat.payment is TalraTia.Tech.Items.PaymentCurrency)
                        {
                            if (subCat is SubCategorySkinData skinSubcategory)
                            {
                                noSkinCollecteFound = false;
                                foreach (var item in skinSubcategory.skins)
                                {
                                    if (!item.IsCollected)

                                    {
                                        noSkinCollecteFound = true;
                                    }
                                }

                                if (noSkinCollecteFound)
                                {
                                    paymentCurrency = subCat.payment as TalraTia.Tech.Items.PaymentCurrency;
                                }
                            }
                        }
                    }

                    if (paymentCurrency != null)
                    {
                        break;
                    }
                }

                // The badge appears only when the current amount is at least the price that
                // GetPrice returns for NumberOfPurchaseDone. For example, an amount of 500 against
                // a price of 400 shows the badge, and 300 hides it.
                if (paymentCurrency != null && TalraTia.Tech.SingletonMB<TalraTia.Tech.Items.CurrencyManager>.Instance.MainCurrency.currentAmount >= paymentCurrency.GetPrice(paymentCurrency.NumberOfPurchaseDone))
                {
                    Notification.SetActive(true);
                }
                else
                {
                    Notification.SetActive(false);
                }
            }
        }

        public void ShowButton()
        {
            // Hidden once the game has started or on level 1 or below. For example, level 2 with
            // the game not started shows the button.
            if (gameHasStarted.value || currentLevel.currentLevel <= 1)
            {
                HideButton();
                return;
            }
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public void HideButton()
        {
            canvas.enabled = false;
            graphicRaycaster.enabled = false;
        }
    }
}
