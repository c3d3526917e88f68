/*
 * Inventory slot view restricted to one wear point. It accepts only ItemClothing whose
 * WearPointType equals WearPoint, whether an ItemHolder is assigned, CanHold is asked or another
 * slot is dropped onto it. Assigning a non-clothing or mismatched holder leaves the slot
 * unchanged, while assigning null still clears it.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameInventory {
    public class EquipmentSlotViewController : InventorySlotViewController {
        public WearPoint WearPoint;

        public override ItemHolder ItemHolder {
            get { return GetCurrentItem(); }
            set {
                if (value != null) {
                    var itemClothing = value.Item as ItemClothing;
                    if (itemClothing != null && itemClothing.WearPointType == WearPoint)
                        SetCurrentItem(value);
                }
                else
                    SetCurrentItem(null);
            }
        }

        protected override void OnInitialize() {
            base.OnInitialize();
            // Replaces the height that base OnInitialize took from the icon, so UpdateView sizes
            // equipment icons from 90.
            StartImageHeight = 90;
        }

        public override bool CanHold(ItemHolder itemHolder) {
            var itemClothing = itemHolder.Item as ItemClothing;
            return itemClothing != null && itemClothing.WearPointType == WearPoint;
        }

        public ItemHolder GetCurrentItem() {
            return InventorySlot.PlacedItem;
        }

        public void SetCurrentItem(ItemHolder itemHolder) {
            InventorySlot.PlacedItem = itemHolder;
        }

        protected override void AnotherSlotDropped(InventorySlotViewController slotViewContr) {
            var itemClothing = slotViewContr.ItemHolder.Item as ItemClothing;
            // A mismatched item dropped here is ignored entirely, so neither slot changes.
            if (itemClothing != null && itemClothing.WearPointType == WearPoint)
                base.AnotherSlotDropped(slotViewContr);
        }
    }
}
