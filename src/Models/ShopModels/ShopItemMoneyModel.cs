/*
 * Describes one money pack in the shop, read from a JSON object. Each JSON key maps to one field,
 * and the product type, price and amount are converted on the way in.
 */
using Assets.Scripts.Tools.LockedData;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Models.ShopModels
{
    public class ShopItemMoneyModel
    {
        public string InnerName;
        public string LocalizedName;

        public ProductType ProductType;
        public string GooglePlayId;
        public string AppStoreId;
        public string AmazoneId;

        public LockedInt MoneyToAdd = new LockedInt();

        public float DefaultPriceTag;
        public string Icon;
        public string Tag;

        /// <summary>
        /// The constructor does not set PlusPercent, RegularAmount or Amount, so they start at 0.
        /// </summary>
        public int PlusPercent;
        public int RegularAmount;
        public int Amount;

        public ShopItemMoneyModel(JSONObject json)
        {
            InnerName = json["inner_name"].str;
            LocalizedName = json["localized_name"].str;

            // Only the exact string "consumable" gives Consumable. Any other value becomes
            // NonConsumable.
            if (json["product_type"].str == "consumable")
                ProductType = ProductType.Consumable;
            else
                ProductType = ProductType.NonConsumable;

            GooglePlayId = json["google_play_id"].str;
            AppStoreId = json["app_store_id"].str;
            AmazoneId = json["amazone_id"].str;
            Icon = json["icon"].str;
            Tag = json["tag"].str;
            DefaultPriceTag = json["default_price_tag"].n;
            // The JSON number is cast to int, which truncates it (150.9 becomes 150), and it is
            // stored through LockedInt.Value.
            MoneyToAdd.Value = (int)json["money_to_add"].n;
        }
    }
}
