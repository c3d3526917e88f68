/*
 * Dialog for a single electric consumer. SetDataContext shows its consumption, fills the popup
 * with the line ids of all switches and preselects the consumer's current switch. Picking a
 * different line in the popup reconnects the consumer to that switch, and _refreshListFlag keeps a
 * list rebuild from being taken as a user choice.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    public class ElectricConsumerDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;

        public UIPopupList PopupList;
        public UILabel Title;
        public UILabel SelectedItemLabel;

        public UILabel ConsumptionAmount;

        private ElectricityManager _electricityManager;
        private ElectricConsumerComponent _consumer;

        public Color StartColor;
        public Color StopColor;

        /// <summary>
        /// Set by RefreshList. The next onChange after a rebuild is swallowed, and SetDataContext
        /// clears the flag in any case once setup is done.
        /// </summary>
        private bool _refreshListFlag;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
            EventDelegate.Set(PopupList.onChange, OnSelectionChanged);
        }

        private void OnSelectionChanged()
        {
            if (_refreshListFlag)
            {
                _refreshListFlag = false;
                return;
            }

            // Choosing the line already shown does nothing, and a line id with no matching switch
            // also leaves the label and the consumer unchanged.
            if (SelectedItemLabel.text != PopupList.value)
            {
                var eSwitch = _electricityManager.GetSwitchById(PopupList.value);
                if (eSwitch != null)
                {
                    SelectedItemLabel.text = PopupList.value;
                    _consumer.OnChangeSwitch(eSwitch);
                }
            }
        }

        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }

        public void SetDataContext(ElectricConsumerComponent dataContext)
        {
            _consumer = dataContext;
            _electricityManager = _consumer.ElectricityManager;

            Title.text = "Electric consumer";
            ConsumptionAmount.text = _consumer.Consumption.ToString();

            RefreshList();

            // Preselects the current switch only if it is still in the list; otherwise the label
            // and the value of the consumer shown before are cleared.
            if (_consumer.ParentSwitch != null && PopupList.items.Contains(_consumer.ParentSwitch.LineId))
            {
                // Localization is turned off so it does not overwrite the raw line id.
                SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                SelectedItemLabel.text = _consumer.ParentSwitch.LineId;
                PopupList.value = _consumer.ParentSwitch.LineId;
            }
            else
            {
                SelectedItemLabel.text = PopupList.value = null;
            }
            // Clearing the flag here means no later change is ignored, so the next pick always
            // goes through.
            _refreshListFlag = false;
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            PopupList.items.Clear();
            var switches = _electricityManager.Switches;
            foreach (var item in switches)
            {
                PopupList.items.Add(item.Value.LineId);
            }
        }

        private void OnDestroy()
        {
        }
    }
}
