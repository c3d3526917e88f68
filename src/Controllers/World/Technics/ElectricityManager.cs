/*
 * Registry of the island's electric parts, and restorer of their saved state. Loaded parts are
 * queued and, in RestoreFromModel, sorted by part type, initialised and given their save models in
 * that order. Parts whose saved state could not be applied are kept with their model and retried
 * every frame in Update until they succeed or are destroyed. The manager also hands out free ids
 * for new control units and switches.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// Registry of the island's electric parts. Restored parts are queued with AddObjectToInit
    /// and set up together in RestoreFromModel, control units first.
    /// </summary>
    public class ElectricityManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the unit's id, such as those from GetIdForEcu.
        /// </summary>
        public Dictionary<string, ElectricalControlUnitInteractive> ControlUnits = new Dictionary<string, ElectricalControlUnitInteractive>();
        public Dictionary<string, ElectricSwitchComponent> Switches = new Dictionary<string, ElectricSwitchComponent>();
        public List<ElectricConsumerComponent> Consumers = new List<ElectricConsumerComponent>();
        public List<FuelTankInteractive> FuelTanks = new List<FuelTankInteractive>();
        public List<ElectricGeneratorInteractive> Generators = new List<ElectricGeneratorInteractive>();

        private GameManager _gameManager;
        private readonly List<ElectriciPartInitStruct> _objectsToInit = new List<ElectriciPartInitStruct>();
        /// <summary>
        /// Units whose save model has not yet been fully applied, with the model to retry.
        /// </summary>
        private readonly Dictionary<ElectricalControlUnitInteractive, ElectricalControlUnitSaveModel> _brokenEcus = new Dictionary<ElectricalControlUnitInteractive, ElectricalControlUnitSaveModel>();
        private readonly Dictionary<ElectricSwitchComponent, ElectricSwitchSaveModel> _brokenSwitches = new Dictionary<ElectricSwitchComponent, ElectricSwitchSaveModel>();
        /// <summary>
        /// The counters only go up and keep their place, so each id search resumes where the last
        /// one stopped.
        /// </summary>
        private int _ecuCounter;
        private int _switchCounter;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void AddObjectToInit(ElectriciPartInitStruct part)
        {
            _objectsToInit.Add(part);
        }

        /// <summary>
        /// Sets up the queued parts in the order of ElectricPartType, so parents are registered
        /// before the parts that look them up by id. Construction fittings are initialised here.
        /// </summary>
        public void RestoreFromModel()
        {
            foreach (var part in _objectsToInit)
            {
                // The type must be set from the item first, because the sort below reads
                // ElectricPartType.
                part.ElectricitySystemPartGo.SetPartTypeByItem(part.Item);
            }
            // Parts are ordered by their ElectricPartType values. List.Sort is not stable, so
            // parts of the same type may swap places.
            _objectsToInit.Sort((a, b) => a.ElectricitySystemPartGo.ElectricPartType.CompareTo(b.ElectricitySystemPartGo.ElectricPartType));

            foreach (var part in _objectsToInit)
            {
                // Each part is initialised before its saved model is applied.
                part.ElectricitySystemPartGo.Init(_gameManager, part.Item);
                part.ElectricitySystemPartGo.SetModel(part.ComponentSaveModel);
            }
            // Fittings are initialised in a separate pass, after every part has its model.
            foreach (var part in _objectsToInit)
            {
                if (part.ElectricitySystemPartGo.GetComponent<ConstructionCustomObject>() != null)
                {
                    part.ElectricitySystemPartGo.gameObject.Initialize(_gameManager);
                }
            }
            // The queue is emptied so that the next restore starts fresh.
            _objectsToInit.Clear();
        }

        public string GetIdForEcu()
        {
            // Example: with ECU_0 and ECU_1 taken and the counter at 0, this returns ECU_2.
            // Nothing is reserved, so two calls before registration return the same id.
            while (ControlUnits.ContainsKey("ECU_" + _ecuCounter))
            {
                _ecuCounter++;
            }
            return "ECU_" + _ecuCounter;
        }

        /// <summary>
        /// The id holds "Switch", which marks it as not yet tied to a control unit.
        /// </summary>
        public string GetTempIdForSwitch()
        {
            // Like GetIdForEcu, the returned id is not reserved until a switch is stored under it.
            while (Switches.ContainsKey("Switch_" + _switchCounter))
            {
                _switchCounter++;
            }
            return "Switch_" + _switchCounter;
        }

        public ElectricalControlUnitInteractive GetEcuById(string id)
        {
            ElectricalControlUnitInteractive ecu;
            // An unknown id gives null; a null id throws ArgumentNullException from the
            // dictionary.
            return ControlUnits.TryGetValue(id, out ecu) ? ecu : null;
        }

        public ElectricSwitchComponent GetSwitchById(string id)
        {
            ElectricSwitchComponent electricSwitch;
            return Switches.TryGetValue(id, out electricSwitch) ? electricSwitch : null;
        }

        /// <summary>
        /// A loaded unit whose id is taken waits here until FinishSetModel succeeds.
        /// </summary>
        public void AddBrokenEcu(ElectricalControlUnitInteractive ecu, ElectricalControlUnitSaveModel model)
        {
            _brokenEcus[ecu] = model;
        }

        public void AddBrokenSwitch(ElectricSwitchComponent electricSwitch, ElectricSwitchSaveModel model)
        {
            // A switch added again replaces the model waiting for it.
            _brokenSwitches[electricSwitch] = model;
        }

        private void Update()
        {
            // The keys are copied because removing from a dictionary while enumerating it throws.
            foreach (var ecu in new List<ElectricalControlUnitInteractive>(_brokenEcus.Keys))
            {
                // A destroyed unit compares equal to null, so it is dropped; a live one leaves
                // once FinishSetModel returns true.
                if (ecu == null || ecu.FinishSetModel(_brokenEcus[ecu]))
                {
                    _brokenEcus.Remove(ecu);
                }
            }
            foreach (var electricSwitch in new List<ElectricSwitchComponent>(_brokenSwitches.Keys))
            {
                if (electricSwitch == null || electricSwitch.FinishSetModel(_brokenSwitches[electricSwitch]))
                {
                    _brokenSwitches.Remove(electricSwitch);
                }
            }
        }
    }
}
