/*
 * Holds the fields that all items share, read from one entry of the Items reference. Subclasses
 * pass their JSON to this constructor first and then read their own keys from the same object.
 * Most keys fall back to a neutral default when they are missing, so an entry only needs to list
 * what differs. ItemBasePool finds an item by searching Names.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Description of one item from the Items reference. Names[0] is the item id, the other names
    /// are aliases. One instance per item is shared through ItemBasePool.
    /// </summary>
    public class ItemBase
    {
        /// <summary>
        /// Stays an empty list when the constructor gets null; ItemBasePool.GetItem checks this
        /// list with Contains.
        /// </summary>
        public List<string> Names = new List<string>();
        public string LocalizedName;
        public string LocalizedType;
        public string Icon;
        public string CategoryIcon;
        public string Prefab;

        /// <summary>
        /// Each item gets its own LockedInt, so items never share a price object.
        /// </summary>
        public LockedInt ShopPrice = new LockedInt();
        public float CraftTime;
        public float CraftPointsToLearn;
        public bool NeedWorkbench;
        public Dictionary<string, int> Recipe = new Dictionary<string, int>();
        public CraftCategory CraftCategory;

        /// <summary>
        /// An item stacks when more than one fits in a slot.
        /// </summary>
        public bool IsStackable
        {
            // Example: MaxInSlot 1 gives false; MaxInSlot 20 gives true.
            get { return MaxInSlot > 1; }
        }

        /// <summary>
        /// Divisor of the slot count, so it must not be 0.
        /// </summary>
        public int MaxInSlot = 1;

        public bool IsBreakable;
        public float SelfdestroyPoints;
        public float MaxConditionPoints;

        public bool IsConsumable;
        public bool IsUsedUnderwater;
        public float DamagePoints;

        public string ElectricPartType;
        public float PowerConsumption;
        public float Power;
        public float FuelConsumption;

        /// <summary>
        /// Leaves every field at its initializer: empty Names and Recipe, MaxInSlot 1, and a zero
        /// price.
        /// </summary>
        public ItemBase()
        {
        }

        /// <summary>
        /// Reads the keys common to all items; null keeps the defaults.
        /// </summary>
        public ItemBase(JSONObject jsonObj)
        {
            // Returning here keeps the initializer values, such as MaxInSlot 1 and an empty
            // Recipe.
            if (jsonObj == null)
            {
                return;
            }

            Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            LocalizedType = MyJsonHelper.GetStringField(jsonObj, "localized_type", string.Empty);
            Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            // Missing shop_price gives 0.
            ShopPrice = new LockedInt {Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0)};
            CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0.0f);
            CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0.0f);
            IsBreakable = MyJsonHelper.GetBoolField(jsonObj, "is_breakable", false);
            SelfdestroyPoints = MyJsonHelper.GetFloatField(jsonObj, "selfdestroy_points", 0.0f);
            MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0.0f);
            NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            // Unlike the fields around it, this call passes no default, so a missing key gives
            // whatever GetEnumField returns without one.
            CraftCategory = MyJsonHelper.GetEnumField<CraftCategory>(jsonObj, "craft_category");
            CategoryIcon = MyJsonHelper.GetStringField(jsonObj, "category_icon", string.Empty);
            // A missing key gives 1, so the item does not stack.
            MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 1);
            IsUsedUnderwater = MyJsonHelper.GetBoolField(jsonObj, "is_used_underwater", false);
            DamagePoints = MyJsonHelper.GetFloatField(jsonObj, "damage_points", 0.0f);
            ElectricPartType = MyJsonHelper.GetStringField(jsonObj, "electric_part_type", string.Empty);
            PowerConsumption = MyJsonHelper.GetFloatField(jsonObj, "power_consumption", 0.0f);
            Power = MyJsonHelper.GetFloatField(jsonObj, "power", 0.0f);
            FuelConsumption = MyJsonHelper.GetFloatField(jsonObj, "fuel_consumption", 0.0f);
        }
    }
}
