/*
 * Shows the condition of one car's parts in nine widgets, each bound here to a fixed part type.
 * Refresh stores the car controller and pushes it to every widget, so it must be called with a car
 * before the widgets show that car. The close button just closes the dialog.
 */
using Assets.Scripts.UI.GameUi.GameWidgets;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.InteractiveItemDialogs
{
    public class CarConditionDialogView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;

        public UiCarPartWidget OilWidget;

        public UiCarPartWidget BeltsWidget;

        public UiCarPartWidget SparkPlugsWidget;

        public UiCarPartWidget GasolineWidget;

        public UiCarPartWidget BodyWidget;

        public UiCarPartWidget LeftFrontWheelWidget;

        public UiCarPartWidget RightFrontWheelWidget;

        public UiCarPartWidget LeftRearWheelWidget;

        public UiCarPartWidget RightRearWheelWidget;

        private Controllers.World.Technics.OihCarController _carController;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
        }

        public void Refresh(Controllers.World.Technics.OihCarController carController)
        {
            // Kept for RefreshWidgets, which passes this one car to every widget.
            _carController = carController;
            RefreshWidgets();
        }

        private void RefreshWidgets()
        {
            // Each widget reads its own part from the shared controller. The pairing of slot and
            // part is fixed here, so changing a CarPartType makes that slot show another part's
            // data.
            OilWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.Oil);
            BeltsWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.Belts);
            SparkPlugsWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.SparkPlugs);
            GasolineWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.Gasoline);
            BodyWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.Body);
            LeftFrontWheelWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.FrontLeftWheel);
            RightFrontWheelWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.FrontRightWheel);
            LeftRearWheelWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.RearLeftWheel);
            RightRearWheelWidget.RefreshCarData(_carController, Controllers.World.Technics.CarPartType.RearRightWheel);
        }

        private void OnCloseClicked(GameObject go)
        {
            Close();
        }
    }

}
