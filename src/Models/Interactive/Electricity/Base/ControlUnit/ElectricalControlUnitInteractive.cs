/*
 * Registers an electrical control unit with the level's ElectricityManager and holds the switches,
 * generators and fuel tanks wired to it. Generator and fuel bookkeeping is split between a
 * PowerEcuManager and a FuelEcuManager, which read this unit's State and MainSwitch and drive it
 * through ChangeStateTo. Switch events change the summed line consumption, and the power manager
 * then picks which generators run and which state follows. Init must run first, since every other
 * method uses the managers it creates. After Init, either FirstInit gives a new unit an Id or
 * SetModel restores one from a save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    public class ElectricalControlUnitInteractive : ElectricitySystemPart, IBaseInteractive, ILongTapInteractive
    {
        /// <summary>
        /// Key of this unit in ElectricityManager.ControlUnits, and the prefix of each line id of
        /// its switches.
        /// </summary>
        public string Id;

        /// <summary>
        /// Keyed by each switch's LineId, as set by AddSwitch.
        /// </summary>
        public Dictionary<string, ElectricSwitchComponent> ConnectedSwitches;

        /// <summary>
        /// Raised by ChangeStateTo only when the state really changes, with the new state.
        /// </summary>
        public Action<EcuState> StateChanged;

        /// <summary>
        /// ChangeStateTo sets it true on Working and false on NotEnoughPower, and Use sets it too.
        /// While it is true, PowerEcuManager.RefreshCurrentProducePower does not move the unit from
        /// NotEnoughPower to Working by itself.
        /// </summary>
        public bool MainSwitch;

        public ItemBase Item;

        /// <summary>
        /// Colored by SwitchButtonColor to show the state.
        /// </summary>
        public MeshRenderer EcuMeshRenderer;

        private GameManager _gameManager;
        private Controllers.World.Technics.ElectricityManager _electricityManager;
        private PowerEcuManager _powerEcuManager;
        private FuelEcuManager _fuelEcuManager;
        private StringBuilder _stringBuilder;
        private bool _isInitialized;
        /// <summary>
        /// Only grows; GetSwitchIdForCurrentEcu steps it past ids already taken in
        /// ConnectedSwitches.
        /// </summary>
        private int _switchIdCounter;
        public EcuState State { get; private set; }

        /// <summary>
        /// These read-only values pass through to the managers that Init creates, so they cannot be
        /// read before Init.
        /// </summary>
        public float MaxProducePower
        {
            get { return _powerEcuManager.MaxProducePower;}
        }

        public float CurrentProducePower
        {
            get { return _powerEcuManager.CurrentProducePower; }
        }

        public float CurrentPowerConsumption
        {
            get { return _powerEcuManager.CurrentPowerConsumption; }
        }

        public float MaxPowerConsumption
        {
            get { return _powerEcuManager.MaxPowerConsumption; }
        }

        public float MaxFuel
        {
            get { return _fuelEcuManager.MaxFuel; }
        }

        public float CurrentFuel
        {
            get { return _fuelEcuManager.CurrentFuel; }
        }

        public float MaxFuelConsumption
        {
            get { return _fuelEcuManager.MaxFuelConsumption; }
        }

        public float CurrentFuelConsumptionPerHour
        {
            get { return _fuelEcuManager.CurrentFuelConsumptionPerHour; }
        }

        public float CurrentFuelConsumptionPerSec
        {
            get { return _fuelEcuManager.CurrentFuelConsumptionPerSec; }
        }

        /// <summary>
        /// Saves only Id, state and consumption; generators and consumers save their own links back
        /// to this unit by id.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new ElectricalControlUnitSaveModel();
            saveModel.Id = Id;
            saveModel.State = (int)State;
            saveModel.CurrentPowerConsumption = CurrentPowerConsumption;

            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // Any model that is not an ElectricalControlUnitSaveModel is ignored. This needs Init
            // first, for _electricityManager.
            var tempModel = saveModel as ElectricalControlUnitSaveModel;
            if (tempModel != null)
            {
                Id = tempModel.Id;
                // If another unit already holds this Id, this one is handed to AddBrokenEcu with
                // its model rather than registered.
                if (!_electricityManager.ControlUnits.ContainsKey(Id))
                {
                    FinishSetModel(tempModel);
                }
                else
                {
                    _electricityManager.AddBrokenEcu(this, tempModel);
                }
            }
        }

        /// <summary>
        /// Re-checks that the Id is free, registers under it and applies the saved state. This
        /// returns false and changes nothing if the Id is taken, so it can be tried again later.
        /// </summary>
        public bool FinishSetModel(ElectricalControlUnitSaveModel model)
        {
            if (!_electricityManager.ControlUnits.ContainsKey(model.Id))
            {
                Id = model.Id;
                _electricityManager.ControlUnits.Add(Id, this);

                // The saved int is cast back to EcuState, and ChangeStateTo also sets MainSwitch
                // and the color from it.
                ChangeStateTo((EcuState)model.State);
                return true;
            }

            return false;
        }

        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            Item = item;
            _electricityManager = gameManager.LevelManager.ElectricityManager;
            ConnectedSwitches = new Dictionary<string, ElectricSwitchComponent>();

            _powerEcuManager = new PowerEcuManager(this);
            _fuelEcuManager = new FuelEcuManager(this);

            MainGameObject = gameObject;

            // Colors the mesh with State as it stands, which nothing in this class has set yet.
            SwitchButtonColor(State);
            _isInitialized = true;
        }

        /// <summary>
        /// Call this for a unit that has no save, after Init; a duplicate Id makes Dictionary.Add
        /// throw.
        /// </summary>
        public void FirstInit()
        {
            Id = _electricityManager.GetIdForEcu();
            _electricityManager.ControlUnits.Add(Id, this);
        }

        private void Update()
        {
            // The fuel manager is null until Init runs.
            if (_isInitialized)
            {
                _fuelEcuManager.ManualUpdate();
            }
        }

        #region iBaseInteractive

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        /// <summary>
        /// A tap toggles the unit. From either fault state it turns the main switch on and tries to
        /// power the current load. From Working it shuts the generators down. In None it does
        /// nothing. It always returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            switch (State)
            {
                case EcuState.NotEnoughFuel:
                    // Set before OptimizeProducePower so that generators starting there do not
                    // flip the state through RefreshCurrentProducePower; the ValidatePower check
                    // below decides it.
                    MainSwitch = true;
                    _powerEcuManager.OptimizeProducePower(CurrentPowerConsumption);

                    // This compares against the total of all generators, not the running ones.
                    // From NotEnoughFuel this can set Working with no fuel, and the fuel manager's
                    // next one-second tick moves it back if no cell can be drawn.
                    if (_powerEcuManager.ValidatePower(CurrentPowerConsumption))
                    {
                        ChangeStateTo(EcuState.Working);
                    }
                    else
                    {
                        _powerEcuManager.DisableAllGenerators();
                    }
                    break;
                case EcuState.NotEnoughPower:
                    MainSwitch = true;
                    _powerEcuManager.OptimizeProducePower(CurrentPowerConsumption);

                    if (_powerEcuManager.ValidatePower(CurrentPowerConsumption))
                    {
                        ChangeStateTo(EcuState.Working);
                    }
                    else
                    {
                        _powerEcuManager.DisableAllGenerators();
                    }
                    break;
                case EcuState.Working:
                    MainSwitch = false;
                    // The generators stop before the state changes, so RefreshCurrentProducePower,
                    // which reacts in NotEnoughPower to output still left, does not flip it back.
                    _powerEcuManager.DisableAllGenerators();
                    ChangeStateTo(EcuState.NotEnoughPower);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Opens the unit's dialog; if the view is not an ElectricalControlUnitDialogView, nothing
        /// more happens.
        /// </summary>
        public void ByLongTapUse()
        {
            var dialog = _gameManager.DisplayManager.ShowDialogView("ECUDialogView", null) as ElectricalControlUnitDialogView;
            if (dialog != null)
            {
                dialog.SetDataContext(this, _electricityManager);
            }
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Adopts a switch: subscribes to its events, gives it a line id under this unit and
        /// registers it both here and in the manager.
        /// </summary>
        public void AddSwitch(ElectricSwitchComponent newSwitch)
        {
            newSwitch.ParentEcu = this;
            newSwitch.OnSwitchStateChanged += OnSwitchStateChanged;
            newSwitch.OnLineConsumptionChanged += OnLineConsumptionChanged;

            // The manager entry under the id the switch had before is dropped first, because the
            // id may be replaced below.
            if (newSwitch.LineId.Contains("Switch"))
            {
                if (_electricityManager.Switches.ContainsKey(newSwitch.LineId))
                {
                    _electricityManager.Switches.Remove(newSwitch.LineId);
                }
            }

            // Ids from a save already start with this unit's Id and "_" and are kept, so consumers
            // saved with that id can find the switch again.
            if (!newSwitch.LineId.StartsWith(Id + "_"))
            {
                // For example, a unit with Id "3" and a free counter gives the switch "3_0".
                newSwitch.LineId = Id + "_" + GetSwitchIdForCurrentEcu();
            }

            // Dictionary.Add throws if a switch with this LineId is already connected.
            ConnectedSwitches.Add(newSwitch.LineId, newSwitch);

            if (!_electricityManager.Switches.ContainsKey(newSwitch.LineId))
            {
                _electricityManager.Switches.Add(newSwitch.LineId, newSwitch);
            }
        }

        /// <summary>
        /// Unsubscribes and removes the switch from both maps. It leaves the switch's ParentEcu as
        /// it is.
        /// </summary>
        public void RemoveSwitch(ElectricSwitchComponent removableSwitch)
        {
            removableSwitch.OnSwitchStateChanged -= OnSwitchStateChanged;
            removableSwitch.OnLineConsumptionChanged -= OnLineConsumptionChanged;

            if (ConnectedSwitches.ContainsKey(removableSwitch.LineId))
            {
                ConnectedSwitches.Remove(removableSwitch.LineId);
            }

            if (_electricityManager.Switches.ContainsKey(removableSwitch.LineId))
            {
                _electricityManager.Switches.Remove(removableSwitch.LineId);
            }
        }
        
        public void AddGenerator(ElectricGeneratorInteractive newGenerator)
        {
            _powerEcuManager.AddGenerator(newGenerator);
        }

        public void RemoveGenerator(ElectricGeneratorInteractive removableGenerator)
        {
            _powerEcuManager.RemoveGenerator(removableGenerator);
        }

        public void AddFuelTank(FuelTankInteractive newFuelTank)
        {
            _fuelEcuManager.AddFuelTank(newFuelTank);
        }

        public void RemoveFuelTank(FuelTankInteractive removableFuelTank)
        {
            _fuelEcuManager.RemoveFuelTank(removableFuelTank);
        }

        /// <summary>
        /// Returns the lowest counter value at or above the current one whose id is free, without
        /// reserving it; AddSwitch takes it by adding the switch. With "3_0" and "3_1" connected
        /// and the counter at 0, this returns "2".
        /// </summary>
        public string GetSwitchIdForCurrentEcu()
        {
            while (ConnectedSwitches.ContainsKey(Id + "_" + _switchIdCounter))
            {
                _switchIdCounter++;
            }      

            return _switchIdCounter.ToString();
        }

        public void RefreshMaxFuelConsumtion(ElectricGeneratorInteractive generator, bool toAdd)
        {
            _fuelEcuManager.RefreshMaxFuelConsumtion(generator, toAdd);
        }

        public void RefreshCurrentFuelConsumption(ElectricGeneratorInteractive generator)
        {
            _fuelEcuManager.RefreshCurrentFuelConsumption(generator);
        }

        /// <summary>
        /// Setting the same state again does nothing, so no event or color change fires twice.
        /// </summary>
        public void ChangeStateTo(EcuState newState)
        {
            if (State != newState)
            {
                #region InBuildCode
                Debug.Log(newState);
                #endregion

                State = newState;

                if (newState == EcuState.NotEnoughPower)
                {
                    MainSwitch = false;
                }

                if (newState == EcuState.Working)
                {
                    MainSwitch = true;
                }

                SwitchButtonColor(State);

                if (StateChanged != null)
                {
                    StateChanged(State);
                }
            }
        }

        #endregion

        #region PrivateMethods

        private void OnSwitchStateChanged(ElectricSwitchComponent changedSwitch)
        {
            // The switch's State is passed as toAdd, so turning a switch on adds its whole line
            // consumption and turning it off subtracts it.
            _powerEcuManager.RefreshCurrentPowerConsumption(changedSwitch, changedSwitch.CurrentPowerConsumption, changedSwitch.State, true);
        }

        private void OnLineConsumptionChanged(ElectricSwitchComponent changedSwitch, float powerConsumptionDelta, bool toAdd)
        {
            // The load of a switched-off line is not counted, so its changes are ignored until it
            // is switched on.
            if (changedSwitch.State)
            {
                _powerEcuManager.RefreshCurrentPowerConsumption(changedSwitch, powerConsumptionDelta, toAdd, false);  
            }
        }

        private void SwitchButtonColor(EcuState state)
        {
            switch (state)
            {
                case EcuState.None:
                    // Reading Renderer.material gives this renderer its own material instance, so
                    // only this unit changes color.
                    EcuMeshRenderer.material.color = Color.gray;
                    break;
                case EcuState.NotEnoughFuel:
                    EcuMeshRenderer.material.color = Color.yellow;
                    break;
                case EcuState.NotEnoughPower:
                    EcuMeshRenderer.material.color = Color.red;
                    break;
                case EcuState.Working:
                    EcuMeshRenderer.material.color = Color.green;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Frees the Id so a later unit or save can register it; a broken unit leaves the entry of
        /// the unit that holds its Id.
        /// </summary>
        private void OnDestroy()
        {
            if (_electricityManager.GetEcuById(Id) == this)
            {
                _electricityManager.ControlUnits.Remove(Id);
            }
        }
    }
}
