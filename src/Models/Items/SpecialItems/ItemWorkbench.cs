/*
 * Item definition for a placeable workbench, read from JSON. It derives from ItemBase directly and
 * passes null to the base constructor. It carries its own world prefab, a template prefab and
 * optional inventory settings. GetModel copies each key onto a new instance, with empty, zero or
 * false defaults for missing keys.
 */
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemWorkbench : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;
        public bool HaveInventory;
        public int InventorySlots;

        /// <summary>
        /// Every workbench is given the Common craft category, not Tools.
        /// </summary>
        public ItemWorkbench() : base(null)
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemWorkbench GetModel(JSONObject jsonObj)
        {
            var model = new ItemWorkbench();
            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            model.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", string.Empty);
            model.ShopPrice = new LockedInt {Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0)};
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            // HaveInventory and InventorySlots default to false and 0, so a workbench without
            // these keys has no storage slots.
            model.HaveInventory = MyJsonHelper.GetBoolField(jsonObj, "have_inventory", false);
            model.InventorySlots = MyJsonHelper.GetIntField(jsonObj, "inventory_slots", 0);
		    return model;
        }



    }
}
