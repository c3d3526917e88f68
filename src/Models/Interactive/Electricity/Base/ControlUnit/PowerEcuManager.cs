/*
 * Balances one control unit's generators against the load of its switched-on lines. It keeps the
 * total and running output and the summed line consumption. Each change in consumption goes
 * through OnPowerConsumptionChanged, which starts or stops generators through OptimizeProducePower
 * and sets the unit's state. Generators are kept sorted from lowest to highest Power, so the
 * smallest ones are started and stopped first. Each start or stop also updates the unit's fuel
 * use.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    public class PowerEcuManager
    {
        public PowerEcuManager(ElectricalControlUnitInteractive parentControlUnit)
        {
            ParentEcu = parentControlUnit;
            CurrentPowerConsumption = CurrentProducePower = MaxProducePower = 0f;
            ConnectedGenerators = new List<ElectricGeneratorInteractive>();
        }

        public ElectricalControlUnitInteractive ParentEcu { get; private set; }

        public List<ElectricGeneratorInteractive> ConnectedGenerators { get; private set; }

        public float MaxProducePower { get; private set; }

        public float CurrentProducePower { get; private set; }

        public float CurrentPowerConsumption { get; private set; }

        /// <summary>
        /// Sums the consumption of every connected line whether its switch is on or off.
        /// CurrentPowerConsumption counts only lines that are on.
        /// </summary>
        public float MaxPowerConsumption
        {
            get
            {
                float maxPowerConsumption = 0;

                foreach (var connectedSwitch in ParentEcu.ConnectedSwitches)
                {
                    maxPowerConsumption += connectedSwitch.Value.CurrentPowerConsumption;
                }

                return maxPowerConsumption;
            }
        }

        #region GeneratorsAndProducedPower

        public void AddGenerator(ElectricGeneratorInteractive newGenerator)
        {
            RefreshMaxProducePower(newGenerator, true);

            if (newGenerator.IsWorking)
            {
                RefreshCurrentProducePower(newGenerator);
            }

            ParentEcu.RefreshMaxFuelConsumtion(newGenerator, true);

            if (newGenerator.IsWorking)
            {
                ParentEcu.RefreshCurrentFuelConsumption(newGenerator);
            }

            // The generator joins the sorted list only after the totals are updated.
            AddGeneratorToLists(newGenerator);
        }

        public void RemoveGenerator(ElectricGeneratorInteractive removableGenerator)
        {
            // A running generator is stopped while it is still in the list, since DisableGenerator
            // only acts on connected generators.
            if (removableGenerator.IsWorking)
            {
                DisableGenerator(removableGenerator);
            }

            RefreshMaxProducePower(removableGenerator, false);
            ParentEcu.RefreshMaxFuelConsumtion(removableGenerator, false);

            RemoveGeneratorFromLists(removableGenerator);
        }

        private void AddGeneratorToLists(ElectricGeneratorInteractive newGenerator)
        {
            ConnectedGenerators.Add(newGenerator);
            ConnectedGenerators.Sort(delegate(ElectricGeneratorInteractive first, ElectricGeneratorInteractive second)
            {
                // Sorts by Power from lowest to highest, the order that OptimizeProducePower
                // relies on.
                return (int)(first.Power - second.Power);
            });
        }

        private void RemoveGeneratorFromLists(ElectricGeneratorInteractive removableGenerator)
        {
            ConnectedGenerators.Remove(removableGenerator);
        }
        
        private void RefreshMaxProducePower(ElectricGeneratorInteractive generator, bool toAdd)
        {
            if (toAdd)
            {
                MaxProducePower += generator.Power;
            }
            else
            {
                MaxProducePower -= generator.Power;
            }

            // Losing the last generator, for example going from 10 to 0, forces NotEnoughPower.
            if (MaxProducePower <= 0)
            {
                ParentEcu.ChangeStateTo(EcuState.NotEnoughPower);
            }
        }

        private void RefreshCurrentProducePower(ElectricGeneratorInteractive generator)
        {
            // The sign follows IsWorking, so Enable and Disable call this after they start or stop
            // the generator.
            if (generator.IsWorking)
            {
                CurrentProducePower += generator.Power;
            }
            else
            {
                CurrentProducePower -= generator.Power;
            }

            // Once output appears, a unit that is in NotEnoughPower with its main switch off turns
            // back on by itself.
            if (!ParentEcu.MainSwitch && ParentEcu.State == EcuState.NotEnoughPower && CurrentProducePower > 0)
            {
                ParentEcu.ChangeStateTo(EcuState.Working);
            }
        }

        #endregion

        #region Consumption value and State of Ecu and GeneratorsGroup

        public void RefreshCurrentPowerConsumption(ElectricSwitchComponent changedSwitch, float consumptionDelta, bool toAdd, bool switchStateChanged)
        {
            // A switch flip moves the line's whole consumption, while a change inside a line moves
            // only the delta.
            if (switchStateChanged)
            {
                if (toAdd)
                {
                    CurrentPowerConsumption += changedSwitch.CurrentPowerConsumption;
                }
                else
                {
                    CurrentPowerConsumption -= changedSwitch.CurrentPowerConsumption;
                }
            }
            else
            {
                if (toAdd)
                {
                    CurrentPowerConsumption += consumptionDelta;
                }
                else
                {
                    CurrentPowerConsumption -= consumptionDelta;
                }
            }

            OnPowerConsumptionChanged(CurrentPowerConsumption);
        }

        /// <summary>
        /// If nothing is needed, all generators stop. If the load is at least the current output,
        /// stopped generators start, smallest first, until the output covers the load. For example,
        /// a load of 25 with idle generators of 10, 20 and 50 starts 10 and then 20, giving 30.
        /// Otherwise it walks up from the smallest and stops each running one whose loss still
        /// leaves more than the load: with 10 and 20 running and a load of 15, it stops 10, and
        /// then stops at 20.
        /// </summary>
        public void OptimizeProducePower(float powerConsumption)
        {
            if (powerConsumption <= 0)
            {
                DisableAllGenerators();
            }
            else if (powerConsumption >= CurrentProducePower)
            {
                foreach (var connectedGenerator in ConnectedGenerators)
                {
                    if (!connectedGenerator.IsWorking)
                    {
                        EnableGenerator(connectedGenerator);
                        if (powerConsumption <= CurrentProducePower)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                foreach (var connectedGenerator in ConnectedGenerators)
                {
                    var generatorPower = connectedGenerator.Power;

                    if (powerConsumption < CurrentProducePower - generatorPower)
                    {
                        if (connectedGenerator.IsWorking)
                        {
                            DisableGenerator(connectedGenerator);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        public void DisableAllGenerators()
        {
            // Walks from the largest to the smallest generator.
            for (int i = ConnectedGenerators.Count - 1; i >= 0; i--)
            {
                if (ConnectedGenerators[i].IsWorking)
                {
                    DisableGenerator(ConnectedGenerators[i]);
                }
            }
        }

        private void EnableGenerator(ElectricGeneratorInteractive generator)
        {
            if (ConnectedGenerators.Contains(generator))
            {
                generator.StartGenerator();
                ParentEcu.RefreshCurrentFuelConsumption(generator);
                RefreshCurrentProducePower(generator);
            }
        }

        private void DisableGenerator(ElectricGeneratorInteractive generator)
        {
            if (ConnectedGenerators.Contains(generator))
            {
                generator.StopGenerator();
                ParentEcu.RefreshCurrentFuelConsumption(generator);
                RefreshCurrentProducePower(generator);
            }
        }

        /// <summary>
        /// Checks against all connected generators, whether running or not.
        /// </summary>
        public bool ValidatePower(float powerConsumption)
        {
            return powerConsumption <= MaxProducePower;
        }

        private void OnPowerConsumptionChanged(float powerConsumption)
        {
            if (powerConsumption > 0)
            {
                if (ValidatePower(powerConsumption))
                {
                    OptimizeProducePower(powerConsumption);
                    // An unpowered fuel state is kept, and the fuel manager leaves it when it can
                    // draw a cell.
                    if (ParentEcu.State != EcuState.NotEnoughFuel)
                    {
                        ParentEcu.ChangeStateTo(EcuState.Working);
                    }
                }
                else
                {
                    ParentEcu.ChangeStateTo(EcuState.NotEnoughPower);
                }
            }
            else
            {
                // None is set before the generators stop, so RefreshCurrentProducePower, which
                // only acts in NotEnoughPower, cannot switch the unit to Working while output is
                // still left.
                ParentEcu.ChangeStateTo(EcuState.None);
                OptimizeProducePower(powerConsumption);
            }
        }

        #endregion
    }
}
