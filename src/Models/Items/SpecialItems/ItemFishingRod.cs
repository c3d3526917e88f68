/*
 * Item definition for a fishing rod held in hand, built from a JSON object. GetModel creates a new
 * rod, whose constructor has already set the Tools craft category, and copies each listed key onto
 * it. Missing string, number and flag keys fall back to an empty string, zero or false, while
 * names and recipe are read without a default.
 */
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemFishingRod : ItemHandy{
        public float AttackTime;

        /// <summary>
        /// Setting the category here means every rod, including one made by GetModel, is grouped
        /// under Tools.
        /// </summary>
        public ItemFishingRod()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemFishingRod GetModel(JSONObject jsonObj)
        {
            var model = new ItemFishingRod();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            model.LocalizedType = MyJsonHelper.GetStringField(jsonObj, "localized_type", string.Empty);
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            model.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty);
            // The price is held in a LockedInt rather than a plain int, and a missing key gives a
            // price of 0.
            model.ShopPrice = new LockedInt{Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0)};
            model.AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0.0f);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            return model;
        }
    }
}
