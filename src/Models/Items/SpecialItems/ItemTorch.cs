/*
 * Item definition for a handheld torch, loaded from a JSON object. GetModel fills the same fields
 * as the other handheld tools, plus breakability and self-destroy points, and each missing key
 * defaults to an empty string, zero or false. The constructor fixes the craft category at Tools
 * before any field is read.
 */
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
	public class ItemTorch : ItemHandy  {
        public float AttackTime;

        public ItemTorch()
        {
            CraftCategory = CraftCategory.Tools;
        }
            
	    public static  ItemTorch GetModel(JSONObject jsonObj)
	    {
	        var model = new ItemTorch();

            model.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
             model.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            model.LocalizedType = MyJsonHelper.GetStringField(jsonObj, "localized_type", string.Empty);
            model.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
		     model.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
		    model.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty);
		    // Shop price is kept inside a LockedInt, and a missing shop_price key gives a price of
		    // 0.
		    model.ShopPrice = new LockedInt { Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0) };
            model.AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0.0f);
            model.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            model.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            // A torch without is_breakable is treated as not breakable, and a missing
            // selfdestroy_points key gives 0.
            model.IsBreakable = MyJsonHelper.GetBoolField(jsonObj, "is_breakable", false);
            model.SelfdestroyPoints = MyJsonHelper.GetFloatField(jsonObj, "selfdestroy_points", 0.0f);
		     model.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
		      model.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
		    model.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
		    return model;
	    }

	}
}
