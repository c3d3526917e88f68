/*
 * Dialog for a single electric switch. It lists the ids of all control units, preselects the
 * switch's current unit and reconnects the switch when another unit is picked. The id label shows
 * the switch's line id once connected, or a localized not-connected text otherwise.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    public class ElectricSwitchDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;

        public UIPopupList PopupList;
        public UILabel Title;
        public UILabel IdLabel;
        public UILocalize IdLabelLocalize;
        public UILabel SelectedItemLabel;

        public UILabel LineConsumptionLabel;

        private ElectricityManager _manager;
        private ElectricSwitchComponent _switch;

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

            // Unlike the consumer dialog, there is no check against the label, so picking the
            // current unit again still calls OnEcuChanged.
            var ecu = _manager.GetEcuById(PopupList.value);
            if (ecu != null)
            {
                SelectedItemLabel.text = PopupList.value;
                _switch.OnEcuChanged(ecu);
                // Localization is switched off so the raw line id is shown instead of a localized
                // key.
                IdLabelLocalize.enabled = false;
                IdLabel.text = _switch.LineId;
            }
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            PopupList.items.Clear();
            var ecus = _manager.ControlUnits;
            foreach (var item in ecus)
            {
                PopupList.items.Add(item.Key);
            }
        }

        public override void OnClose()
        {
            UIEventListener.Get(CloseButton).onClick -= OnCloseButtonClicked;
        }
        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }

        public void SetDataContext(ElectricSwitchComponent dataContext)
        {
            _switch = dataContext;
            _manager = _switch.ElectricityManager;
            Title.text = _switch.LineId;
            LineConsumptionLabel.text = _switch.CurrentPowerConsumption.ToString();

            RefreshList();

            if (_switch.ParentEcu != null)
            {
                IdLabelLocalize.enabled = false;
                IdLabel.text = dataContext.LineId;
                // When the current unit is not in the list, the label and the popup value keep
                // whatever they showed before.
                if (PopupList.items.Contains(_switch.ParentEcu.Id))
                {
                    SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                    SelectedItemLabel.text = _switch.ParentEcu.Id;
                    PopupList.value = _switch.ParentEcu.Id;
                }
            }
            else
            {
                // Without a parent unit, the label is localized again, since an earlier connected
                // switch may have turned localization off.
                IdLabelLocalize.enabled = true;
                IdLabel.text = Localization.Get("ui-not_connected_to_ecu");
                PopupList.value = null;
            }
            // Ends the one-shot suppression whether or not the setup raised onChange.
            _refreshListFlag = false;
        }
    }
}
