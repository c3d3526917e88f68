using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A stack of one item in a slot or in the world. Condition runs from 0 (broken) to 1.
    /// </summary>
    public class ItemHolder
    {
        public ItemBase Item { get; private set; }
        public int Amount { get; set; }
        public float Condition { get; set; }

        public ItemHolder(ItemBase item, int amount, float condition = 1f)
        {
            Item = item;
            Amount = amount;
            Condition = condition;
        }

        public int GetFreeItemCapacity(ItemBase item)
        {
            return item.MaxInSlot - Amount;
        }

        public virtual ItemHolderSaveModel GetModel()
        {
            return new ItemHolderSaveModel
            {
                ItemName = Item.Names[0],
                Amount = Amount,
                Condition = Condition
            };
        }
    }
}
