/*
 * Follows the work status of the IStartable set with SetStatusData, and redraws its bar, skip
 * button and price on every Update. Until an IStartable is set, it does nothing. The skip button
 * forwards to SkipIteration on the same object.
 */
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Progress bar of the conversion of the current item, with the button that skips it for
    /// money.
    /// </summary>
    public class ItemConvertStatusWidget : UiBaseWidget
    {
        public UISprite FillSprite;
        public GameObject SkipButton;
        public UILabel SkipPriceLabel;

        private IStartable _startable;

        protected override void OnInitialize()
        {
            UIEventListener.Get(SkipButton).onClick += OnSkipButtonClicked;
        }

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

            var status = _startable.GetWorkStatus();
            FillSprite.fillAmount = GetFillAmount(status);
            // The button is shown only while an item is processing and skipping has a cost. The
            // price label is updated even while the button is hidden.
            SkipButton.SetActive(status.ItemProcessing != null && status.SkipPrice > 0);
            SkipPriceLabel.text = status.SkipPrice.ToString();
        }

        protected virtual float GetFillAmount(ItemProcessStatus status)
        {
            // Gives the fraction of conversion done; for example, 30 of 120 gives 0.25. A full
            // time of 0 gives 0 rather than dividing by zero.
            return status.FullResourceConversionTime > 0
                ? status.CurrentResourceConversionTime / status.FullResourceConversionTime
                : 0;
        }

        private void OnSkipButtonClicked(GameObject go)
        {
            _startable.SkipIteration();
        }
    }
}
