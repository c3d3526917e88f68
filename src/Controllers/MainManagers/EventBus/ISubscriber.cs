/*
 * Declares the event-bus subscriber, whose one method receives every message as the base message
 * type, and the topics messages are grouped under.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventBus
{
    public interface ISubscriber
    {
        void ReceiveMessage(BaseEventBusMessage baseMessage);
    }

    /// <summary>
    /// Values are implicit and follow declaration order from zero, so inserting a topic mid-list
    /// renumbers every topic after it.
    /// </summary>
    public enum Topic
    {
        OnLifeFormDeath,
        OnGatherOrBuyItem,
        OnLootItem,
        OnPickupWorldItem,
        OnInventoryBoxOpen,
        OnUseItemFromQuickSlot,
        OnOpenInventory,
        OnCloseInventory,
        OnPlaceItem,
        OnConvertItemFinished,
        OnOpenCraftPanel,
        OnCraftItemStarted,
        OnCraftItemFinished,
        OnSelectCraftCategoty,
        OnSelectCraftItem,
        OnPlayerInventoryChanged,
        OnOpenCampfire,
        OnConvertItemStarted,
        OnSetAutoAimMode,
        OnCloseCraftPanel
    }
}
