/*
 * Turns an item name, or a saved holder, into an ItemHolder. The item is looked up in the shared
 * ItemBasePool, and the holder subclass is chosen from the item's runtime type. For saved holders,
 * the ammo or fluid amount is put back afterwards.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Makes item holders, of the holder class that the item's class needs.
    /// </summary>
    public class ItemHolderFactory
    {
        public ItemHolder GetItem(string itemName, int amount = 1, float condition = 1f)
        {
            // An unknown name gives a null item; null matches neither type test below, so it goes
            // on to the plain ItemHolder constructor.
            return CreateItemHolder(FactoryManager.ItemBasePool.GetItem(itemName), amount, condition);
        }

        public ItemHolder GetItem(ItemHolderSaveModel saveModel)
        {
            var itemHolder = GetItem(saveModel.ItemName, saveModel.Amount, saveModel.Condition);
            // Saved ammo is applied only to firearm holders and saved fluid only to fluid can
            // holders; other holders ignore both values.
            var fireWeapon = itemHolder as FireWeaponItemHolder;
            if (fireWeapon != null)
            {
                fireWeapon.AmmoAmount = saveModel.AmmoAmount;
            }

            var liquidCan = itemHolder as LiquidCanItemHolder;
            if (liquidCan != null)
            {
                liquidCan.FluidAmount = saveModel.FluidAmount;
            }

            return itemHolder;
        }

        public ItemHolder CreateItemHolder(ItemBase item, int amount = 1, float condition = 1f)
        {
            // The is tests also match subclasses, so any subclass of ItemFirearm or ItemFluidCan
            // gets the matching special holder.
            if (item is ItemFirearm)
            {
                return new FireWeaponItemHolder(item, amount, condition);
            }

            if (item is ItemFluidCan)
            {
                return new LiquidCanItemHolder(item, amount, condition);
            }

            return new ItemHolder(item, amount, condition);
        }
    }
}
