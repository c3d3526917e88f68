/*
 * Static registry that keeps ground-placed items with their ids and keeps the world items. Both
 * collections are private and static, so they are shared by the whole process and only these
 * methods add to them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models.Interactive.Interfaces;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    /// <summary>
    /// Registry of the ground-placed items and world items of the level.
    /// </summary>
    public static class WorldObjectsPool
    {
        private static readonly Dictionary<IBaseInteractive, int> _groundPlacedItems = new Dictionary<IBaseInteractive, int>();
        private static readonly List<WorldItem> _worldItems = new List<WorldItem>();

        public static void AddGroundPlacedItem(IBaseInteractive item, int id)
        {
            // Setting by index means registering the same item again replaces its id instead of
            // throwing.
            _groundPlacedItems[item] = id;
        }

        public static void AddWorldItem(WorldItem worldItem)
        {
            // List.Add accepts duplicates, so adding the same world item twice stores it twice.
            _worldItems.Add(worldItem);
        }
    }
}
