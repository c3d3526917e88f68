/*
 * Event message for OnLootItem carrying the looted item's name and amount, both still publicly
 * settable afterwards.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class LootItemMessage : BaseEventBusMessage
    {
        public LootItemMessage(string itemName, int amount)
        {
            MessageType = Topic.OnLootItem;
            ItemName = itemName;
            Amount = amount;
        }

        public string ItemName { get; set; }
        public int Amount { get; set; }
    }
}
