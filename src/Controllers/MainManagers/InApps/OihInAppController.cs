/*
 * Loads the money-shop products and their shop placements from the MoneyShop reference JSON. It
 * registers the products with Unity Purchasing for Google Play and the Apple App Store, and
 * handles the store's callbacks. Init must run first: it stores the GameManager that every later
 * step reads, fills MoneyItems, and only then starts the asynchronous store initialization, whose
 * result arrives in OnInitialized or OnInitializeFailed. The store controller and extension
 * provider are static, so once one instance has initialized the store, later instances reuse it
 * and skip loading. A completed purchase is matched to a money item, credits that amount to the
 * player's game money, logs an analytics event and reports the transaction id to the game server.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Models.ShopModels;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// контроллер, управляющий всеми внутриигровыми покупками
/// </summary>
namespace Assets.Scripts.Controllers.MainManagers.InApps
{
    /// <summary>
    /// UnityPurchasing.Initialize is passed this instance, so the store calls OnInitialized,
    /// OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on it.
    /// </summary>
    public class OihInAppController : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Filled from the reference slots in their enumeration order. The first entry is the price
        /// baseline in InitializeCurrencyDepensiveData. Each entry's InnerName is the product id
        /// given to the store and matched in ProcessPurchase.
        /// </summary>
        public List<ShopItemMoneyModel> MoneyItems = new List<ShopItemMoneyModel>();
        /// <summary>
        /// Maps each placement key from placed_products to its list of product strings;
        /// InitializeItemsProductsFromReferences rebuilds it from scratch.
        /// </summary>
        public ShopDataModel ShopData = new ShopDataModel();
        /// <summary>
        /// Static and public, so it is shared by all instances and readable from other classes; it
        /// stays null until OnInitialized, and the readiness checks test exactly that.
        /// </summary>
        public  static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
        private GameManager _gameManager;
        /// <summary>
        /// Set once the bonus figures have been computed, so later calls to
        /// InitializeCurrencyDepensiveData do nothing.
        /// </summary>
        private bool _moneyItemsReady;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // Loading and store setup run only while the shared controller is unset. Both item
            // loaders must come before InitializePurchasing, because it registers whatever
            // MoneyItems holds at that moment.
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializeProductsFromReferences();
                InitializeItemsProductsFromReferences();
                InitializePurchasing();
            }
        }

        public bool IsStoreControllerReady()
        {
            return m_StoreController != null;
        }

        /// <summary>
        /// Works only after the store has initialized, because it reads localized prices from the
        /// store's products; before that, or once it has already run, it returns without changes.
        /// </summary>
        public void InitializeCurrencyDepensiveData()
        {
            if (!_moneyItemsReady && m_StoreController != null)
            {
                // The first item is the baseline: its bonus is 0, its regular amount equals what
                // it grants, and every other item is priced relative to it. MoneyItems must hold
                // at least one item here.
                var baseItem = MoneyItems[0];
                var priceOfBase = Convert.ToSingle(m_StoreController.products.WithID(baseItem.InnerName).metadata.localizedPrice);
                var baseAmount = baseItem.MoneyToAdd.Value;
                baseItem.Amount = baseAmount;
                baseItem.RegularAmount = baseAmount;
                baseItem.PlusPercent = 0;

                foreach (var moneyItem in MoneyItems)
                {
                    if (moneyItem != baseItem)
                    {
                        var itemPrice = Convert.ToSingle(
                            m_StoreController.products.WithID(moneyItem.InnerName).metadata.localizedPrice);
                        // The regular amount is what the item would grant at the baseline's rate.
                        // Example: the baseline costs 1.00 for 1000 and an item costs 5.00 for
                        // 6000, giving divider 5 and regular 5000. Then 6000/5000*100 = 120, which
                        // is above 100 and becomes a 20 percent bonus; the int cast below drops
                        // any fraction of the regular amount.
                        var priceDivider = itemPrice / priceOfBase;
                        var regularAmount = priceDivider * baseAmount;

                        var percent = Mathf.FloorToInt((moneyItem.MoneyToAdd.Value/regularAmount) * 100f);
                        if (percent > 100)
                        {
                            percent -= 100;
                        }
                        moneyItem.Amount = moneyItem.MoneyToAdd.Value;
                        moneyItem.RegularAmount = (int) regularAmount;
                        moneyItem.PlusPercent = percent;

                        Debug.LogWarning(moneyItem.Amount);
                        Debug.LogWarning(moneyItem.RegularAmount);
                        Debug.LogWarning(moneyItem.PlusPercent);
                    }
                }

                _moneyItemsReady = true;
            }
        }

        /// <summary>
        /// Creates one ShopItemMoneyModel per entry of the slots object; the model constructor
        /// reads its fields from the slot's JSON value.
        /// </summary>
        private void InitializeProductsFromReferences()
        {
            var jsonString = _gameManager.ReferencesManager.GetReference(ReferencesNames.MoneyShop);
            var referencesData = MyJsonHelper.ConvertToDictStringObject(new JSONObject(jsonString));
            var slots = MyJsonHelper.ConvertToDictStringObject(referencesData["slots"]);
            foreach (var slot in slots)
            {
                var itemModel = new ShopItemMoneyModel(slot.Value);
                MoneyItems.Add(itemModel);
            }
        }

        /// <summary>
        /// Each placed_products entry is read as a JSON array, and every element's str value is
        /// appended to the list for that key.
        /// </summary>
        private void InitializeItemsProductsFromReferences()
        {
            var jsonString = _gameManager.ReferencesManager.References["MoneyShop"];
            var referencesData = MyJsonHelper.ConvertToDictStringObject(new JSONObject(jsonString));
            var placedProducts = MyJsonHelper.ConvertToDictStringObject(referencesData["placed_products"]);
            ShopData.Items = new Dictionary<string, List<string>>();
            foreach (var placedProductPlace in placedProducts)
            {
                ShopData.Items[placedProductPlace.Key] = new List<string>();
                foreach (var file in placedProductPlace.Value.list)
                {
                    ShopData.Items[placedProductPlace.Key].Add(file.str);
                }
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Each product is registered under its InnerName with the Google Play and App Store
            // ids mapped to it, so the rest of the class only deals with InnerName.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var item in MoneyItems)
            {
                builder.AddProduct(item.InnerName, item.ProductType, new IDs
                {
                    {item.GooglePlayId, "GooglePlay"},
                    {item.AppStoreId, "AppleAppStore"},
                });
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// OnInitialized assigns both references together, so this agrees with
        /// IsStoreControllerReady once setup has succeeded; the purchase and restore paths use this
        /// stricter check.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable(string productId)
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(productId);
        }

        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
        //  
        // --- IStoreListener
        //
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Runs for new purchases and for those delivered again by a restore. It always returns
        /// Complete, so the store treats every delivered transaction as finished, recognised or
        /// not.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // A consumable product has been purchased by this user.
            var isRecognised = false;
            foreach (var item in MoneyItems)
            {
                // The ordinal id comparison is case-sensitive. The isRecognised flag makes only
                // the first matching item pay out, even if two items share an InnerName.
                if (String.Equals(args.purchasedProduct.definition.id, item.InnerName, StringComparison.Ordinal)&&!isRecognised)
                {
                    AddCaps(item.MoneyToAdd.Value);
                    SendAnalyticsEvent(args.purchasedProduct.definition.id);
                    isRecognised = true;
                    // Only the item granting exactly 100000 unlocks the Richman achievement.
                    if (item.MoneyToAdd.Value == 100000)
                    {
                        _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Richman);
                    }
                }
            }

            if (isRecognised)
            {
                // Only recognised purchases are reported to the game server, identified by their
                // transaction id.
                _gameManager.GameServerApi.WriteMoneyPurchase(args.purchasedProduct.transactionID);
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Needs the store controller to be set. It logs a Purchase event with the product's
        /// localized title, the item id prefixed with Android_, and the value 1.
        /// </summary>
        private void SendAnalyticsEvent(string itemId)
        {
            var product = m_StoreController.products.WithID(itemId);
            _gameManager.DataManager.Analytics.LogEvent("Purchase",
                product.metadata.localizedTitle,
                "Android_" + itemId,
                1);
        }

        // 
        /// Called when a purchase fails.
        //
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }
        /// <summary>
        /// Reads the current balance, adds the amount, then writes back the new total together with
        /// the added amount; for example, balance 500 and amount 1000 give WriteMoney(1500, 1000).
        /// </summary>
        public void AddCaps(int amount)
        {
            var last = _gameManager.GameMoney.GetMoneyAmount();
            last += amount;
            _gameManager.GameMoney.WriteMoney(last, amount);
        }
    }
}
