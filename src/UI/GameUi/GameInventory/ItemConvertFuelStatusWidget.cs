using Assets.Scripts.Models.Interactive;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Bar of the fuel left burning in the converter.
    /// </summary>
    public class ItemConvertFuelStatusWidget : ItemConvertStatusWidget
    {
        protected override float GetFillAmount(ItemProcessStatus status)
        {
            return status.FullFuelBurnTime > 0
                ? 1 - status.CurrentFuelBurnTime / status.FullFuelBurnTime
                : 0;
        }
    }
}
