/*
 * Dialog showing live figures for a single electrical control unit: fuel level, fuel use per hour,
 * power produced and power consumed, each as a fill bar and a current/max label. SetDataContext
 * binds the unit, and OnUpdate then refreshes all four readouts every three seconds while the
 * dialog is initialized and a unit is bound.
 */
using System;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    public class ElectricalControlUnitDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;

        public UILabel Title;
        public UILabel Idlabel;

        /// <summary>
        /// Last fuel-level ratio, public and limited to 0..1 in the inspector; UpdateFuelLevel
        /// overwrites it on each refresh.
        /// </summary>
        [Range(0f, 1f)]
        public float FuelLevelProgress;
        public UISprite FuelLevelProgressSprite;
        public UILabel FuelLevelLabel;

        [Range(0f, 1f)]
        public float FuelConsumptionProgress;
        public UISprite FuelConsumptionProgressSprite;
        public UILabel FuelConsumptionLabel;

        [Range(0f, 1f)]
        public float ProducePowerProgress;
        public UISprite ProducePowerProgressSprite;
        public UILabel ProducePowerLabel;
        

        [Range(0f, 1f)]
        public float PowerConsumptionProgress;
        public UISprite PowerConsumptionProgressSprite;
        public UILabel PowerConsumptionLabel;

        private ElectricalControlUnitInteractive _controlUnit;
        private ElectricityManager _manager;

        /// <summary>
        /// Counts down to the next refresh. It starts at zero and SetDataContext does not reset it.
        /// </summary>
        private float _updateTimer;
        private float _updateTime = 3f;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
        }

        public override void OnUpdate(float deltaTime)
        {
            if (Initialized && _controlUnit != null)
            {
                _updateTimer -= deltaTime;
                if (_updateTimer <= 0)
                {
                    // Adding the period rather than resetting to it keeps the cadence: with 0.5
                    // left and a 0.7 step, the timer reaches -0.2 and becomes 2.8.
                    _updateTimer += _updateTime;
                    UpdateFuelLevel();
                    UpdateFuelConsumption();

                    UpdateProducePower();
                    UpdatePowerConsumption();
                }
            }
        }

        /// <summary>
        /// Each of the four Update methods follows the same shape: read the current and maximum
        /// values from the unit, store their ratio in the matching public field, fill the sprite
        /// with that ratio and write current/max to the label.
        /// </summary>
        private void UpdateFuelLevel()
        {
            var current = _controlUnit.CurrentFuel;
            var max = _controlUnit.MaxFuel;

            FuelLevelProgress = current / max;
            FuelLevelProgressSprite.fillAmount = FuelLevelProgress;
            FuelLevelLabel.text = $"{current}/{max}";
        }

        private void UpdateFuelConsumption()
        {
            var current = _controlUnit.CurrentFuelConsumptionPerHour;
            var max = _controlUnit.MaxFuelConsumption;

            FuelConsumptionProgress = current / max;
            FuelConsumptionProgressSprite.fillAmount = FuelConsumptionProgress;
            FuelConsumptionLabel.text = $"{current}/{max}";
        }

        private void UpdateProducePower()
        {
            var current = _controlUnit.CurrentProducePower;
            var max = _controlUnit.MaxProducePower;


            ProducePowerProgress = current / max;
            ProducePowerProgressSprite.fillAmount = ProducePowerProgress;
            ProducePowerLabel.text = $"{current}/{max}";
        }

        private void UpdatePowerConsumption()
        {
            var current = _controlUnit.CurrentPowerConsumption;
            var max = _controlUnit.MaxPowerConsumption;


            PowerConsumptionProgress = current / max;
            PowerConsumptionProgressSprite.fillAmount = PowerConsumptionProgress;
            PowerConsumptionLabel.text = $"{current}/{max}";
        }

        /// <summary>
        /// Binding a unit is what enables the periodic refresh; the title is localized and the id
        /// label shows the unit's Id.
        /// </summary>
        public void SetDataContext(ElectricalControlUnitInteractive ecu, ElectricityManager manager)
        {
            _controlUnit = ecu;
            _manager = manager;
            Title.text = Localization.Get("ui-electrical_control_unit");
            Idlabel.text = _controlUnit.Id;
        }

        /// <summary>
        /// Unsubscribes the close handler that OnInitialize added.
        /// </summary>
        public override void OnClose()
        {
            UIEventListener.Get(CloseButton).onClick -= OnCloseButtonClicked;
        }
        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }
    }

}
