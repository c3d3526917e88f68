/*
 * Lets the player link a generator to a control unit. SetDataContext must be called before the
 * dialog is used: it stores the generator and the manager, shows the current unit or a
 * not-connected text, and fills the popup with the manager's unit ids. A change in the popup is
 * applied only when it differs from the label and names a known unit. In that case the label
 * updates and the generator is told about its new unit.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    /// <summary>
    /// Dialog that links a generator to a control unit picked from a popup of unit ids.
    /// </summary>
    public class GeneratorDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;

        public UIPopupList PopupList;
        public UILabel SelectedItemLabel;

        private ElectricityManager _manager;
        private ElectricGeneratorInteractive _generator;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
            // EventDelegate.Set replaces any earlier handlers rather than adding another one.
            EventDelegate.Set(PopupList.onChange, OnSelectionChanged);
        }

        public void SetDataContext(ElectricGeneratorInteractive generator, ElectricityManager manager)
        {
            _generator = generator;
            _manager = manager;

            // The label is set before the value, so the onChange that follows sees no change.
            SelectedItemLabel.text = _generator.ParentEcu != null ? _generator.ParentEcu.Id : Localization.Get("ui-not_connected_to_ecu");
            // Cleared first so that reopening the dialog does not list the ids twice.
            PopupList.items.Clear();
            foreach (var item in _manager.ControlUnits)
            {
                PopupList.items.Add(item.Key);
            }
            PopupList.value = SelectedItemLabel.text;
        }

        private void OnSelectionChanged()
        {
            if (SelectedItemLabel.text != PopupList.value)
            {
                var ecu = _manager.GetEcuById(PopupList.value);
                if (ecu != null)
                {
                    SelectedItemLabel.text = PopupList.value;
                    _generator.OnEcuChanged(ecu);
                }
            }
        }

        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }
    }
}
