/*
 * Tracks fuel for one control unit. It sums the capacity and contents of the connected tanks and
 * the fuel use of running generators, then burns fuel once per second of game time. Each second
 * the unit is Working or NotEnoughFuel, it either draws one fuel cell from the first tank that has
 * one, or subtracts the per-second use from what is left of the current cell. When no cell can be
 * drawn, the unit goes to NotEnoughFuel, and it goes back to Working once a cell is found.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    public class FuelEcuManager
    {
        /// <summary>
        /// Collects Time.deltaTime until a full second has passed.
        /// </summary>
        private float _getFuelTimer;
        /// <summary>
        /// What is left of the last drawn cell; each cell counts as 1.0.
        /// </summary>
        private float _currentFuelInEcu;
        private float _currentFuelConsumptionPerHour;
        
        public FuelEcuManager(ElectricalControlUnitInteractive parentControlUnit)
        {
            ParentEcu = parentControlUnit;
            ConnectedFuelTanks = new List<FuelTankInteractive>();
            MaxFuel = CurrentFuel =  MaxFuelConsumption = CurrentFuelConsumptionPerHour  = 0f;
        }

        public ElectricalControlUnitInteractive ParentEcu { get; private set; }

        public List<FuelTankInteractive> ConnectedFuelTanks { get; private set; }

        public float MaxFuel { get; private set; }

        public float CurrentFuel { get; private set; }

        public float MaxFuelConsumption { get; private set; }

        public float CurrentFuelConsumptionPerHour
        {
            get { return _currentFuelConsumptionPerHour; }
            private set
            {
                _currentFuelConsumptionPerHour = value;
                // For example, generators using 36 per hour give 0.01 per second, so one drawn
                // cell lasts about 100 ticks.
                CurrentFuelConsumptionPerSec = _currentFuelConsumptionPerHour / 3600;   //3600 = 60sec * 60min.
            }
        }

        public float CurrentFuelConsumptionPerSec { get; private set; }

        public void ManualUpdate()
        {
            if (ParentEcu.State == EcuState.Working || ParentEcu.State == EcuState.NotEnoughFuel)
            {
                // The timer is only advanced in these two states, so fuel is not used while the
                // unit is in None or NotEnoughPower.
                _getFuelTimer += Time.deltaTime;

                if (_getFuelTimer >= 1)
                {
                    // Reset to zero instead of subtracting 1, so each tick needs a fresh second.
                    _getFuelTimer = 0;

                    if (_currentFuelInEcu <= 0)
                    {
                        if (!RemoveFuelCell())
                        {
                            if (ParentEcu.State == EcuState.Working)
                            {
                                ParentEcu.ChangeStateTo(EcuState.NotEnoughFuel);
                            }
                        }
                        else
                        {
                            if (ParentEcu.State == EcuState.NotEnoughFuel)
                            {
                                ParentEcu.ChangeStateTo(EcuState.Working);
                            }
                            // The tick that draws a cell does not also burn fuel; burning starts
                            // on the next tick.
                            _currentFuelInEcu++;
                        }
                    }
                    else
                    {
                        _currentFuelInEcu -= ParentEcu.CurrentFuelConsumptionPerSec;
                    }
                }
            }
        }

        /// <summary>
        /// Tanks are tried in list order and at most one cell is taken. CurrentFuel is rebuilt from
        /// the tanks either way.
        /// </summary>
        public bool RemoveFuelCell()
        {
            foreach (var connectedFuelTank in ConnectedFuelTanks)
            {
                if (connectedFuelTank.TryGetFuelCells(1))
                {
                    RefreshCurrentFuelLevel();
                    return true;
                }
            }

            RefreshCurrentFuelLevel();
            return false;
        }

        public void AddFuelTank(FuelTankInteractive newFuelTank)
        {
            // A tank that is already connected is ignored, so its capacity is never counted twice.
            if (!ConnectedFuelTanks.Contains(newFuelTank))
            {
                RefreshMaxFuelLevel(newFuelTank, true);
                ConnectedFuelTanks.Add(newFuelTank);
            }
        }

        public void RemoveFuelTank(FuelTankInteractive removableFuelTank)
        {
            if (ConnectedFuelTanks.Contains(removableFuelTank))
            {
                RefreshMaxFuelLevel(removableFuelTank, false);
                ConnectedFuelTanks.Remove(removableFuelTank);
            }
        }

        public void RefreshMaxFuelLevel(FuelTankInteractive fuelTank, bool toAdd)
        {
            if (toAdd)
            {
                MaxFuel += fuelTank.MaxFuelAmount;
                // Fuel is counted in cells taken from the tank, while the maximum comes from the
                // tank's MaxFuelAmount.
                CurrentFuel += fuelTank.CurrentFuelCellsAmount;

            }
            else
            {
                MaxFuel -= fuelTank.MaxFuelAmount;
                CurrentFuel -= fuelTank.CurrentFuelCellsAmount;
            }
        }

        public void RefreshCurrentFuelLevel()
        {
            CurrentFuel = 0f;
            foreach (var connectedFuelTank in ConnectedFuelTanks)
            {
                CurrentFuel += connectedFuelTank.CurrentFuelCellsAmount;
            }
        }

        public void RefreshMaxFuelConsumtion(ElectricGeneratorInteractive generator, bool toAdd)
        {
            if (toAdd)
            {
                MaxFuelConsumption += generator.FuelConsumption;
            }
            else
            {
                MaxFuelConsumption -= generator.FuelConsumption;
            }
        }

        /// <summary>
        /// The sign follows generator.IsWorking, so call this after the generator has started or
        /// stopped.
        /// </summary>
        public void RefreshCurrentFuelConsumption(ElectricGeneratorInteractive generator)
        {
            if (generator.IsWorking)
            {
                CurrentFuelConsumptionPerHour += generator.FuelConsumption;
            }
            else
            {
                CurrentFuelConsumptionPerHour -= generator.FuelConsumption;
            }
        }
    }
}
