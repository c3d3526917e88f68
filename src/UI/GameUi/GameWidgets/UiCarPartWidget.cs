/*
 * Widget for one car part. RefreshCarData stores the car controller and part type, then shows the
 * part's localized name and its condition rounded down to a whole percent. The repair button calls
 * the controller's repair for that part and redraws with the same data.
 */
using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameWidgets
{
    /// <summary>
    /// Shows the name and condition of one car part; its button repairs the part from the
    /// player's inventory.
    /// </summary>
    public class UiCarPartWidget : MonoBehaviour
    {
        public UILabel PartNameLabel;
        public UILabel ConditionLabel;
        public GameObject RepairButton;

        private OihCarController _carController;
        private CarPartType _partType;

        private void Awake()
        {
            // Clicking the button before RefreshCarData has run would use a null _carController.
            UIEventListener.Get(RepairButton).onClick += OnRepairClicked;
        }

        public void RefreshCarData(OihCarController carController, CarPartType partType)
        {
            _carController = carController;
            _partType = partType;
            PartNameLabel.text = Localization.Get(carController.CarPartsNames[partType]);
            // FloorToInt drops the fraction, so a condition of 99.7 shows as 99%.
            ConditionLabel.text = Mathf.FloorToInt(carController.CarPartsConditions[partType]) + "%";
        }

        private void OnRepairClicked(GameObject go)
        {
            _carController.RepairCarPart(_partType);
            RefreshCarData(_carController, _partType);
        }
    }
}
