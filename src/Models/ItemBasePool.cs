using System.Collections.Generic;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// The items of the Items reference, one shared instance per item, found by any of its names.
    /// </summary>
    public class ItemBasePool
    {
        private List<ItemBase> _items;

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public ItemBase GetItem(string name)
        {
            if (_items == null)
            {
                _items = LoadItems();
            }

            return _items.Find(item => item.Names.Contains(name));
        }

        private static List<ItemBase> LoadItems()
        {
            throw new System.NotImplementedException();
        }
    }
}
