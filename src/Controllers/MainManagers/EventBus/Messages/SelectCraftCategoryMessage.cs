/*
 * Event message for OnSelectCraftCategoty carrying the selected CraftCategory; the constructor
 * fixes the topic, not the caller.
 */
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class SelectCraftCategoryMessage : BaseEventBusMessage
    {
        public CraftCategory SelectedCategory { get; protected set; }

        public SelectCraftCategoryMessage(CraftCategory craftCategory)
        {
            MessageType = Topic.OnSelectCraftCategoty;
            SelectedCategory = craftCategory;
        }
    }
}
