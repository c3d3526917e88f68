/*
 * Lists the devices that convert items, numbered from zero in the order shown.
 */
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public enum ConvertDevice
    {
        Campfire = 0,
        Furnace,
        RepairBench,
        Well
    }
}
