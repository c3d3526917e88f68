/*
 * Holds products as item-and-count pairs with a size, and turns one pair plus an index and a count
 * into an ItemHolder.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IProducer
    {
        List<KeyValuePair<ItemBase, int>> Products { get; set; }
        int ProductSize { get; set; }
        ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);
    }
}
