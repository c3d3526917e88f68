/*
 * Holds a fixed number of slots, each empty or carrying an ItemHolder, and provides adding,
 * removing, counting and capacity checks over them. Items match by name: a slot counts when its
 * item's Names contain the requested name, usually another item's first name. Changes invoke
 * OnChange and, only when PlayerInventory is set, publish player events on the EventBus; adding an
 * item also sets ChangedAndNeedsRefresh, which this class never clears.
 * GetEmptySlotsAmountToPlaceItems and the capacity checks estimate in advance how many slots
 * AddItemsPack would need.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.InventoryData
{
    public class Inventory
    {
        /// <summary>
        /// Filled by Init; methods loop to MaxSlotsAmount or over the whole list, so Init must run
        /// before any other call.
        /// </summary>
        public List<InventorySlot> Slots = new List<InventorySlot>();
        public Action OnChange;
        public int MaxSlotsAmount { get; private set; }

        public bool ChangedAndNeedsRefresh { get; set; }

        /// <summary>
        /// Если инвентарь принадлежит игроку, он будет слать ивенты при его изменении.
        /// </summary>
        public bool PlayerInventory { get; set; }

        /// <summary>
        /// Creates slotsAmount empty slots owned by this inventory; with the default there is one.
        /// </summary>
        public void Init(int slotsAmount = 1)
        {
            MaxSlotsAmount = slotsAmount;
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                Slots.Add(new InventorySlot(this));
            }
        }

        public bool Add(ItemHolder item)
        {
            if (item == null)
            {
                Debug.LogError("ItemHolder is null");
                return false;
            }
            // Проверяем сначала, стакаются ли предметы
            bool isAdded = false;
            // A stackable holder merges whole into the first matching slot where the sum fits that
            // slot item's MaxInSlot and is never split across slots; e.g. with MaxInSlot 10,
            // adding 4 to a stack of 7 does not merge and takes an empty slot instead.
            if (item.Item.IsStackable)
            {
                foreach (InventorySlot slot in Slots)
                {
                    if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Item.Names[0])
                        && slot.PlacedItem.Amount + item.Amount <= slot.PlacedItem.Item.MaxInSlot)
                    {
                        // Only the amount is copied; the incoming holder itself is not stored in
                        // this case.
                        slot.PlacedItem.Amount += item.Amount;
                        isAdded = true;
                        break;
                    }
                }
            }

            if (!isAdded)
            {
                for (int i = 0; i < MaxSlotsAmount; i++)
                {
                    if (Slots[i].PlacedItem == null)
                    {
                        // Otherwise the incoming holder object itself goes into the first empty
                        // slot, so later changes to that holder show in the inventory.
                        Slots[i].PlacedItem = item;
                        isAdded = true;
                        break;
                    }
                }

                // With no fitting stack and no empty slot nothing changes and no events fire.
                if (!isAdded)
                {
                    return false;
                }
            }

            ChangedAndNeedsRefresh = true;
            OnChange?.Invoke();
            // The added-item event reports the whole incoming amount, whether it merged or took a
            // new slot.
            FireItemAddedEvent(item.Item.Names[0], item.Amount);
            FirePlayerInventoryChangedEvent();
            return true;
        }

        private void FirePlayerInventoryChangedEvent()
        {
            if (PlayerInventory)
                EventBus.Instance.Publish(Topic.OnPlayerInventoryChanged, new PlayerInventoryChangedMessage(this));
        }

        private void FireItemAddedEvent(string itemName, int count)
        {
            if (PlayerInventory)
                EventBus.Instance.Publish(Topic.OnGatherOrBuyItem, new GatherItemMessage()
                                                            {
                                                                ItemName = itemName,
                                                                Count = count
                                                            });
        }

        /// <summary>
        /// Удаляет определенный item из слота. Item, что приходит, и item слота -
        /// ссылки на один объект
        /// </summary>
        public bool Remove(ItemHolder item)
        {
            // Compares references, not names or amounts, so a holder with equal contents but a
            // different instance is not found.
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                if (Slots[i].PlacedItem == item)
                {
                    Slots[i].PlacedItem = null;
                    OnChange?.Invoke();
                    FirePlayerInventoryChangedEvent();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Кладем определнное количество предмета(например, 1 toxic water). 
        /// Если во всех item holders мест не хватает, создаются новые.
        /// Возвращает количество, которое не удалось разместить.
        /// </summary>
        public int AddItemsPack(ItemBase item, int amount = 1)
        {
            // Stackable items first top up each matching stack in slot order, and the event
            // reports each portion placed.
            if (item.IsStackable)
            {
                foreach (InventorySlot slot in Slots)
                {
                    if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Names[0]) && amount > 0)
                    {
                        if (slot.PlacedItem.Amount + amount <= item.MaxInSlot)
                        {
                            slot.PlacedItem.Amount += amount;
                            FireItemAddedEvent(item.Names[0], amount);
                            amount = 0;
                        }
                        else
                        {
                            // Fills the stack to its limit and carries the rest; e.g. MaxInSlot
                            // 10, stack 7, amount 25: 3 goes here and 22 remains.
                            int amountToPlace = item.MaxInSlot - slot.PlacedItem.Amount;
                            slot.PlacedItem.Amount += amountToPlace;
                            amount -= amountToPlace;
                            FireItemAddedEvent(item.Names[0], amountToPlace);
                        }
                        ChangedAndNeedsRefresh = true;
                    }
                }

                if (amount > 0)
                {
                    // Example: amount 25 and MaxInSlot 10 give remainder 5 and two full stacks.
                    int remainder = amount % item.MaxInSlot;
                    int fullStacks = 0;
                    if (remainder == 0)
                        fullStacks = amount / item.MaxInSlot;
                    else
                    {
                        fullStacks = (amount - remainder) / item.MaxInSlot;
                        // The partial stack is created before the full ones, so with one free slot
                        // it takes the remainder; e.g. 22 left with MaxInSlot 10 gives a stack of
                        // 2, then two stacks of 10.
                        if (CreateItem(item, remainder))
                            amount -= remainder;
                    }

                    // Each stack that finds no empty slot stays counted in amount, which the
                    // method returns.
                    for (int i = 0; i < fullStacks; i++)
                    {
                        if (CreateItem(item, item.MaxInSlot))
                            amount -= item.MaxInSlot;
                    }
                }
            }
            else
            {
                // Non-stackable items get one holder of amount 1 per unit, each in its own slot.
                int itemsToCreate = amount;
                for (int i = 0; i < itemsToCreate; i++)
                {
                    if (CreateItem(item))
                        amount--;
                }
            }

            // These two notifications fire even when nothing was placed.
            OnChange?.Invoke();
            FirePlayerInventoryChangedEvent();
            return amount;
        }


        /// <summary>
        /// Кладет item holders определенного количества в пустой слот. Если не хватает места - возвращает false
        /// </summary>
        public bool CreateItem(ItemBase item, int amount = 1)
        {
            // Builds a fresh holder through the factory in the first empty slot; unlike
            // AddItemsPack it never merges into an existing stack.
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                if (Slots[i].PlacedItem == null)
                {
                    Slots[i].PlacedItem = ItemHolderFactory.CreateItemHolder(item, amount);
                    OnChange?.Invoke();
                    FirePlayerInventoryChangedEvent();
                    FireItemAddedEvent(item.Names[0], amount);
                    ChangedAndNeedsRefresh = true;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Получить общее количество объекта определнного класса(все количество топлива во всем инвентаре, etc)
        /// в одном инвентаре
        /// </summary>
        public int GetAmountResourceByType(Type type)
        {
            int result = 0;
            foreach (InventorySlot slot in Slots)
            {
                // Exact runtime type only; items whose type derives from the given type are not
                // counted.
                if (slot.PlacedItem != null && slot.PlacedItem.Item.GetType() == type)
                    result += slot.PlacedItem.Amount;
            }

            return result;
        }


        /// <summary>
        /// Получить общее количество объекта определнного названия(см. яблоко, три яблока, пять яблок, и тд) 
        /// в одном инвентаре
        /// </summary>    
        public int GetAmountResourceByName(string name)
        {
            int result = 0;
            foreach (InventorySlot slot in Slots)
            {
                // Any entry of an item's Names list can match, so one item can be counted under
                // several names.
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(name))
                    result += slot.PlacedItem.Amount;
            }

            return result;
        }


        /// <summary>
        /// Убрать определенный объект из инвентаря
        /// </summary>    
        public bool RemoveAmountResourceByName(string name, int amount)
        {
            // All or nothing: if the total is short, nothing is removed and false is returned.
            if (GetAmountResourceByName(name) < amount)
                return false;
            foreach (InventorySlot slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(name))
                {
                    // Slots are drained in order; e.g. stacks of 4 and 6 with amount 7: the first
                    // slot is emptied and the second drops to 3.
                    if (amount >= slot.PlacedItem.Amount)
                    {
                        amount -= slot.PlacedItem.Amount;
                        slot.PlacedItem = null;
                    }
                    else
                    {
                        slot.PlacedItem.Amount -= amount;
                        amount = 0;
                    }
                }

                if (amount <= 0)
                    break;
            }

            OnChange?.Invoke();
            FirePlayerInventoryChangedEvent();
            return true;
        }


        /// <summary>
        /// Получить общее кол-во определенного объекта
        /// </summary>    
        public int GetAmountResource(ItemBase item)
        {
            int result = 0;
            foreach (InventorySlot slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Names[0]))
                    result += slot.PlacedItem.Amount;
            }

            return result;
        }

        /// <summary>
        /// Получить кол-во пустых слотов
        /// </summary>
        public int GetFreeSlotsAmount()
        {
            int result = 0;
            foreach (InventorySlot slot in Slots)
            {
                if (slot.PlacedItem == null)
                    result++;
            }

            return result;
        }

        /// <summary>
        /// Убрать определенный объект из инвентаря, возвращает не убранное. Использовать, когда нужно объединять два и более 
        /// инвентарей и удалять общее кол-во определенного объекта. Например, как рецепты от верстака.
        /// </summary>    
        public int RemoveAmountResourceAndReturnNotRemovedAmount(ItemBase item, int amount)
        {
            return RemoveAmountResourceAndReturnNotRemovedAmount(item.Names[0], amount);
        }

        public int RemoveAmountResourceAndReturnNotRemovedAmount(string itemName, int amount)
        {
            // No total check here: it removes whatever is present and returns the shortfall, e.g.
            // holding 5 and asked for 8 it empties those stacks and returns 3, which a caller can
            // take from another inventory.
            foreach (InventorySlot slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(itemName))
                {
                    if (amount >= slot.PlacedItem.Amount)
                    {
                        amount -= slot.PlacedItem.Amount;
                        slot.PlacedItem = null;
                    }
                    else
                    {
                        slot.PlacedItem.Amount -= amount;
                        amount = 0;
                    }
                }
            }

            OnChange?.Invoke();
            FirePlayerInventoryChangedEvent();
            return amount;
        }


        /// <summary>
        /// Получить первый item holder определенного предмета, в котором не меньше указанного количества
        /// </summary>
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            foreach (InventorySlot slot in Slots)
            {
                // Returns the first matching holder with at least amount units, not the largest;
                // null when none qualifies.
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(itemName) && slot.PlacedItem.Amount >= amount)
                {
                    return slot.PlacedItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Сколько пустых слотов занимают предметы
        /// Для уточнения перегрузки инвентаря игроком
        /// </summary>
        public static int GetEmptySlotsAmountToPlaceItems(ItemBase item, int itemAmount)
        {
            // Ceiling division by MaxInSlot: 25 items with MaxInSlot 10 need 3 slots, 20 need 2, 0
            // need 0.
            int remainder = itemAmount%item.MaxInSlot;
            int result = (itemAmount - remainder)/item.MaxInSlot;
            if (remainder > 0)
                result++;
            return result;
        }

        /// <summary>
        /// Количество предметов, может быть размещено в существующих ячейках
        /// </summary>
        public int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            int result = 0;
            foreach (InventorySlot slot in Slots)
            {
                // Sums free room in matching holders and returns as soon as it reaches amount, so
                // the result can exceed amount but is exact when smaller.
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Names[0]))
                {
                    result += slot.PlacedItem.GetFreeItemCapacity(item);
                    if (result >= amount)
                        return result;
                }
            }

            return result;
        }


        ///<summary>
        /// Метод для определения, можно ли добавить данное кол-во определенного предмета.
        /// </summary>
        public bool CanBeAddedItem(string itemName, int amount)
        {
            return CanBeAddedItem(ItemBasePool.GetItem(itemName), amount);
        }

        public bool CanBeAddedItem(ItemBase item, int amount)
        {
            if (item.IsStackable)
            {
                // Room in existing stacks is counted first; only the part that does not fit is
                // turned into a slot count and compared with free slots; e.g. room for 5, amount
                // 25, MaxInSlot 10: the other 20 need 2 free slots.
                int amountCanBePlacedInExistingHolders = AmountCanBePlacedInExistingItemHolders(item, amount);
                if (amountCanBePlacedInExistingHolders < amount &&
                    GetEmptySlotsAmountToPlaceItems(item, amount - amountCanBePlacedInExistingHolders) > GetFreeSlotsAmount())
                {
                    return false;
                }
            }
            else
            {
                // Non-stackable items are counted with the same ceiling formula over MaxInSlot.
                if (GetEmptySlotsAmountToPlaceItems(item, amount) > GetFreeSlotsAmount())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Очистить инвентарь!
        /// </summary>
        public virtual void Clear()
        {
            // Empties every slot in the list; the slots themselves remain.
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].PlacedItem = null;
            }

            OnChange?.Invoke();
            FirePlayerInventoryChangedEvent();
        }


        public InventorySaveModel GetInventoryBaseSaveModel()
        {
            var saveModel = new InventorySaveModel();
            // Empty slots are saved too, so slot positions survive; GroundPlacedItemsManager
            // rebuilds saved inventories through BuildInventoryBase.
            saveModel.SlotAmount = MaxSlotsAmount;
            foreach (InventorySlot slot in Slots)
            {
                saveModel.Slots.Add(slot.GetModel());
            }

            return saveModel;
        }

        public void NotifyInventoryChanged()
        {
            // Raises the change notifications without touching slots or ChangedAndNeedsRefresh.
            OnChange?.Invoke();
            FirePlayerInventoryChangedEvent();
        }
    }
}
