using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// Groups bag, equipment and quick slots. Adds and removals go to the bag first and the quick
    /// slots second; equipment is only counted and saved.
    /// </summary>
    public class PlayerInventory
    {
        public Inventory BagInventory; // инвентарь
        public Inventory EquipmentInventory; // инвентарь экипировки игрока
        public Inventory QuickSlots; // быстрые слоты к цифрам

        public const int
            BAG_SLOTS_AMOUNT = 20; // количество слотов в инвентаре сумки.

        /// <summary>
        /// The comment ties the count to 4 clothing classes; the slot count must match.
        /// </summary>
        public const int EQUIPMENT_SLOTS_AMOUNT = 4; // количество слотов равно количеству классов одежды (там 4).
        public const int QUICK_SLOTS_AMOUNT = 5; // быстрые слоты.

        public void Init()
        {
            BagInventory = new Inventory();
            BagInventory.Init(BAG_SLOTS_AMOUNT);
            BagInventory.PlayerInventory = true;
            EquipmentInventory = new Inventory();
            EquipmentInventory.Init(EQUIPMENT_SLOTS_AMOUNT);
            EquipmentInventory.PlayerInventory = true;
            QuickSlots = new Inventory();
            QuickSlots.Init(QUICK_SLOTS_AMOUNT);
            QuickSlots.PlayerInventory = true;
        }

        public void EquipItem(int slotId, ItemHolder itemHolder)
        {
        }

        /// <summary>
        /// Получить общее количество объекта определнного класса(все количество топлива во всем инвентаре, etc)
        ///  3-х основных инвентарях
        /// </summary>
        public int GetAmountResourceByType(Type type)
        {
            int result = 0;
            result += BagInventory.GetAmountResourceByType(type);
            result += EquipmentInventory.GetAmountResourceByType(type);
            result += QuickSlots.GetAmountResourceByType(type);
            return result;
        }


        /// <summary>
        /// Получить общее количество объекта определнного названия(см. яблоко, три яблока, пять яблок, и тд) 
        /// трёх основных инвентарях
        /// </summary>    
        public int GetAmountResourceByName(string name)
        {
            int result = 0;
            result += BagInventory.GetAmountResourceByName(name);
            result += EquipmentInventory.GetAmountResourceByName(name);
            result += QuickSlots.GetAmountResourceByName(name);
            return result;
        }


        /// <summary>
        /// Получить общее кол-во определенного объекта
        /// </summary>    
        public int GetAmountResource(ItemBase item)
        {
            int result = 0;
            result += BagInventory.GetAmountResource(item);
            result += EquipmentInventory.GetAmountResource(item);
            result += QuickSlots.GetAmountResource(item);
            return result;
        }

        /// <summary>
        /// Кладем itemHolder - определенное количество определенного предмета
        /// </summary>
        public bool AddItem(ItemHolder itemHolder)
        {
            // Falls back to quick slots only when the bag rejects the whole holder, so the holder
            // is never split between the two.
            bool successfully = BagInventory.Add(itemHolder);
            if (successfully == false)
                successfully = QuickSlots.Add(itemHolder);
            return successfully;
        }


        /// <summary>
        /// Добавить определенное количество определенного предмета
        /// </summary>    
        public bool AddItem(string itemName, int amount)
        {
            ItemHolder itemHolder = ItemHolderFactory.GetItem(itemName, amount);
            return AddItem(itemHolder);
        }

        /// <summary>
        /// Кладем определнное количество предмета(например, 1 toxic water). 
        /// Если во всех item holders мест не хватает, создаются новые.
        /// Возвращает количество, которое не удалось разместить.
        /// </summary>    
        public int AddItemPack(ItemBase itemBase, int amount)
        {
            // Whatever the bag cannot hold overflows into quick slots; the final remainder is
            // returned.
            int amountAfterPlacingToBag = BagInventory.AddItemsPack(itemBase, amount);
            if (amountAfterPlacingToBag > 0)
                amountAfterPlacingToBag = QuickSlots.AddItemsPack(itemBase, amountAfterPlacingToBag);
            return amountAfterPlacingToBag;
        }

        /// <summary>
        /// Добавляем в инвентарь набор предметов определнного количества. Если не получается, ничего не делаем.
        /// Итемы вида(item bottle, 1), (wood 4096) - укладываем, если возможно. Возвращаем true, если получилось.
        /// </summary>    
        public bool AddItemsPacks(Dictionary<ItemBase, int> itemsDict)
        {
            // Capacity is checked once for the whole set, so either all packs are added or none.
            if (IsEnoughPlaceForItems(itemsDict))
            {
                foreach (KeyValuePair<ItemBase, int> item in itemsDict)
                {
                    int amountAfterPlacingToBag = BagInventory.AddItemsPack(item.Key, item.Value);
                    if (amountAfterPlacingToBag > 0)
                    {
                        QuickSlots.AddItemsPack(item.Key, amountAfterPlacingToBag);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверяем, есть ли достаточно места в инвентаре для определнного набора предметов.
        /// </summary>
        public bool IsEnoughPlaceForItems(Dictionary<ItemBase, int> itemsDict)
        {
            // Bag and quick-slot free slots are pooled, matching how AddItemsPacks overflows
            // between them.
            int freeSlotsAmount = BagInventory.GetFreeSlotsAmount();
            freeSlotsAmount += QuickSlots.GetFreeSlotsAmount();
            foreach (KeyValuePair<ItemBase, int> item in itemsDict)
            {
                int amountAfterRemoving = item.Value;
                if (item.Key.IsStackable)
                {
                    // Free stack space is checked per item on its own, so two entries for one item
                    // may count the same space twice.
                    amountAfterRemoving -= AmountCanBePlacedInExistingItemHolders(item.Key, item.Value);
                    if (amountAfterRemoving > 0)
                    {
                        int slotsToPlace = Inventory.GetEmptySlotsAmountToPlaceItems(item.Key, amountAfterRemoving);
                        freeSlotsAmount -= slotsToPlace;
                        if (freeSlotsAmount < 0)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    int slotsToPlace = Inventory.GetEmptySlotsAmountToPlaceItems(item.Key, amountAfterRemoving);
                    freeSlotsAmount -= slotsToPlace;
                    if (freeSlotsAmount < 0)
                    {
                        return false;
                    }
                }
            }

            return freeSlotsAmount >= 0;
        }

        /// <summary>
        /// Сколько предметов можно поместить в существующие item holders сумки и быстрых слотов
        /// </summary>     
        private int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            int result = 0;
            result += BagInventory.AmountCanBePlacedInExistingItemHolders(item, amount);
            // Asks quick slots only for what the bag could not take. Example: for 30 with 20 free
            // in the bag, quick slots are asked for 10.
            result += QuickSlots.AmountCanBePlacedInExistingItemHolders(item, amount - result);
            return result;
        }

        /// <summary>
        /// Убрать определнное количество определенного предмета из сумки, а остаток - из быстрых слотов.
        /// </summary>    
        public void RemoveAmountResourceByName(string itemName, int amount)
        {
            RemoveAmountResource(ItemBasePool.GetItem(itemName), amount);
        }

        public void RemoveAmountResource(ItemBase item, int amount)
        {
            // Whatever the bag could not supply is taken from quick slots; any shortfall left
            // after that is ignored.
            amount = BagInventory.RemoveAmountResourceAndReturnNotRemovedAmount(item, amount);
            if (amount > 0)
            {
                QuickSlots.RemoveAmountResourceAndReturnNotRemovedAmount(item, amount);
            }
        }

        /// <summary>
        /// ItemHolder определнного предмета из сумки или быстрых слотов    
        /// </summary>    
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            ItemHolder itemHolder = BagInventory.GetItemHolderByItemName(itemName, amount);
            if (itemHolder == null)
                itemHolder = QuickSlots.GetItemHolderByItemName(itemName, amount);
            return itemHolder;
        }

        /// <summary>
        /// Получить объект сохранения
        /// </summary>
        public PlayerInventorySaveModel GetModel()
        {
            var model = new PlayerInventorySaveModel();
            model.BagInventorySaveModel = BagInventory.GetInventoryBaseSaveModel();
            model.QuickSlotsInventorySaveModel = QuickSlots.GetInventoryBaseSaveModel();
            model.EquipmentInventorySaveModel = EquipmentInventory.GetInventoryBaseSaveModel();
            return model;
        }
    }
}
