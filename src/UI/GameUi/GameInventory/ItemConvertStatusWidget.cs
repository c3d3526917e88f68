using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Progress bar of the conversion of the current item.
    /// </summary>
    public class ItemConvertStatusWidget : UiBaseWidget
    {
        public UISprite FillSprite;

        private IStartable _startable;

        public void SetStatusData(IStartable startable)
        {
            _startable = startable;
        }

        private void Update()
        {
            if (_startable == null)
            {
                return;
            }

            FillSprite.fillAmount = GetFillAmount(_startable.GetWorkStatus());
        }

        protected virtual float GetFillAmount(ItemProcessStatus status)
        {
            return status.FullResourceConversionTime > 0
                ? status.CurrentResourceConversionTime / status.FullResourceConversionTime
                : 0;
        }
    }
}
