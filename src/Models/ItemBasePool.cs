/*
 * Builds the item models from the Items reference the first time an item is looked up, and then
 * answers every lookup from that one list. Loading walks each kind group in the reference and
 * builds every entry with the constructor or factory that _kinds registers for the group key.
 * Every caller gets the same instance for a given item, so changes to an item's fields are seen
 * everywhere. The first lookup needs a GameManager in the scene to reach the references.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// The items of the Items reference, one shared instance per item, found by any of its names.
    /// The reference groups the items by kind: {"ItemFood": [{...}, ...], ...}.
    /// </summary>
    public class ItemBasePool
    {
        /// <summary>
        /// Stays null until the first GetItem call, then holds every item in reference order for
        /// the rest of this pool's life.
        /// </summary>
        private List<ItemBase> _items;

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public ItemBase GetItem(string name)
        {
            // Loads lazily, so the reference is read on the first lookup rather than when the pool
            // is made.
            if (_items == null)
            {
                _items = LoadItems();
            }

            // Linear search over every name of every item. List.Find returns the first match, so
            // if two items share a name the one earlier in the reference wins; no match gives
            // null.
            return _items.Find(item => item.Names.Contains(name));
        }

        /// <summary>
        /// Maps a group key of the reference to the code that builds one item of that kind. A group
        /// key missing here makes the indexer in LoadItems throw KeyNotFoundException and stops
        /// loading. The last three kinds are built by their static GetModel methods rather than by
        /// a constructor.
        /// </summary>
        private static readonly Dictionary<string, Func<JSONObject, ItemBase>> _kinds =
            new Dictionary<string, Func<JSONObject, ItemBase>>
            {
                {"ItemBase", json => new ItemBase(json)},
                {"ItemTool", json => new ItemTool(json)},
                {"ItemFirearm", json => new ItemFirearm(json)},
                {"ItemBow", json => new ItemBow(json)},
                {"ItemAmmo", json => new ItemAmmo(json)},
                {"ItemConsumable", json => new ItemConsumable(json)},
                {"ItemFood", json => new ItemFood(json)},
                {"ItemResource", json => new ItemResource(json)},
                {"ItemGroundPlaced", json => new ItemGroundPlaced(json)},
                {"ItemFarming", json => new ItemFarming(json)},
                {"ItemConstruction", json => new ItemConstruction(json)},
                {"ItemConstructionCustom", json => new ItemConstructionCustom(json)},
                {"ItemConstructionPlan", json => new ItemConstructionPlan(json)},
                {"ItemBlueprint", json => new ItemBlueprint(json)},
                {"ItemClothing", json => new ItemClothing(json)},
                {"ItemFluidCan", json => new ItemFluidCan(json)},
                {"ItemTorch", ItemTorch.GetModel},
                {"ItemFishingRod", ItemFishingRod.GetModel},
                {"ItemWorkbench", ItemWorkbench.GetModel}
            };

        private static List<ItemBase> LoadItems()
        {
            var items = new List<ItemBase>();
            // FindObjectOfType returns null when no GameManager is in the scene, and the member
            // access then throws.
            var reference = UnityEngine.Object.FindObjectOfType<GameManager>().ReferencesManager.GetReference(ReferencesNames.Items);
            // Each pair is a kind key and the JSON array of that kind's items.
            foreach (var kind in MyJsonHelper.ConvertToDictStringObject(new JSONObject(reference)))
            {
                foreach (var itemJson in kind.Value.list)
                {
                    // Items are added in reference order, which decides which item wins a shared
                    // name in GetItem.
                    items.Add(_kinds[kind.Key](itemJson));
                }
            }

            return items;
        }
    }
}
