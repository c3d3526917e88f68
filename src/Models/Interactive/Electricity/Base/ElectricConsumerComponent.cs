/*
 * Models one electrical load, which uses the power consumption of its item and hangs off at most
 * one switch. It registers itself in the manager's Consumers list on Init and leaves it when
 * destroyed. Each frame it compares its switch and that switch's control unit and turns itself on
 * or off, and every real change raises OnStateChanged. The save holds the switch's line id, or
 * "none" when it is detached, and SetModel reattaches by that id.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;

namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    public class ElectricConsumerComponent : ElectricitySystemPart
    {
        public ElectricityManager ElectricityManager
        {
            get;
            private set;
        } 

        public ElectricSwitchComponent ParentSwitch;

        public float Consumption;

        private bool _state;

        /// <summary>
        /// OnStateChanged fires only when the value actually changes.
        /// </summary>
        public bool State
        {
            get { return _state; }
            set
            {
                if (value != _state)
                {
                    _state = value;

                    if (OnStateChanged != null)
                    {
                        OnStateChanged(_state);
                    }
                }
            }
        }

        public Action<bool> OnStateChanged;

        private bool _isInitialized; 
        private GameManager _gameManager;
        private ItemBase _item; 

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new ElectricConsumerSaveModel();
            saveModel.SwitchId = ParentSwitch != null ? ParentSwitch.LineId : "none";

            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // Cleared first, so OnChangeSwitch below attaches the saved switch without calling
            // RemoveConsumer on any switch held before.
            ParentSwitch = null;

            // The model must be an ElectricConsumerSaveModel, and ElectricityManager must already
            // be set by Init.
            var tempModel = (ElectricConsumerSaveModel)saveModel;

            if (tempModel.SwitchId != "none")
            {
                var tempSwitch = ElectricityManager.GetSwitchById(tempModel.SwitchId);
                // If no switch has the saved line id, the consumer stays detached.
                if (tempSwitch != null)
                {
                    OnChangeSwitch(tempSwitch);
                }
            }
        }

        /// <summary>
        /// Must run before SetModel, which looks the switch up through ElectricityManager.
        /// </summary>
        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            ElectricityManager = gameManager.LevelManager.ElectricityManager;
            _item = item;
            Consumption = _item.PowerConsumption;

            ElectricityManager.Consumers.Add(this);
            _isInitialized = true;
        }

        private void Update()
        {
            if (_isInitialized)
            {
                // Turns off when its switch is on but the unit lacks fuel or power, and turns on
                // when its switch is on and the unit is Working. In None, or while the switch is
                // off, Update leaves the state as it is.
                if (ParentSwitch != null && ParentSwitch.ParentEcu != null)
                {
                    if (_state)
                    {
                        if (ParentSwitch.State)
                        {
                            if (ParentSwitch.ParentEcu.State == EcuState.NotEnoughFuel || ParentSwitch.ParentEcu.State == EcuState.NotEnoughPower)
                            {
                                State = false;
                            }
                        }
                    }
                    else
                    {
                        if (ParentSwitch.State && ParentSwitch.ParentEcu.State == EcuState.Working)
                        {
                            State = true;
                        }
                    }
                }
            }
        }

        #region PublicMethods

        public void OnParentSwitchStateChanged(ElectricSwitchComponent parentSwitch)
        {
            State = parentSwitch.State;
        }

        public void OnLineIdChanged(string newLineId)
        {
        }

        /// <summary>
        /// Moves the consumer from its current switch to newSwitch; passing the switch it already
        /// has does nothing. newSwitch must not be null.
        /// </summary>
        public void OnChangeSwitch(ElectricSwitchComponent newSwitch)
        {
            if (ParentSwitch != newSwitch)
            {
                if (ParentSwitch != null)
                {
                    ParentSwitch.RemoveConsumer(this);
                }
                ParentSwitch = newSwitch;
                ParentSwitch.AddConsumer(this);
            }
        }

        #endregion

        #region Destroy

        private void OnDestroy()
        {
            if (ParentSwitch != null)
            {
                ParentSwitch.RemoveConsumer(this);
            }
            ElectricityManager.Consumers.Remove(this);
        }

        #endregion
    }
}
