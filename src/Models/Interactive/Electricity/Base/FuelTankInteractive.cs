namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.InventoryData;
    using Assets.Scripts.Controllers.World.Technics;
    using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
    using Assets.Scripts.Models.Interactive.Interfaces;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.Models.SaveModels;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
    using Assets.Scripts.UI.GameUi.Electricity;
    using Assets.Scripts.UI.GameUi.GameInventory;
    using UnityEngine;

    /// <summary>
    /// Fuel tank with one input slot for fuel cells and one output slot that receives an empty cell
    /// for each cell used.
    /// </summary>
    public class FuelTankInteractive : ElectricitySystemPart, IInventoryThing, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }

        /// <summary>
        /// Id, который присваивается объекту при создании
        /// </summary>
        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Подключенный ECU
        /// </summary>
        public ElectricalControlUnitInteractive ParentEcu;

        /// <summary>
        /// Максимальное количество топлива заданное исходя из его объема и количества ячеек инвентаря SourceInventory (предтоплива)
        /// </summary>
        public float MaxFuelAmount;

        public Inventory SourceInventory;

        public Inventory DestinationInventory;

        public ItemBase Item { get; private set; }

        private GameManager _gameManager;

        public ElectricityManager ElectricityManager { get; private set; }

        private bool _isInitialized;

        /// <summary>
        /// Нужен для обновления отображения топлива по ходу игры
        /// </summary>
        private FuelTankPanel _panel;

        /// <summary>
        /// Предмет обозначающий топливо
        /// </summary>
        private ItemResource _fuelCellItem;

        /// <summary>
        /// Свойство упрощающее изменения в логике хранения топлива. В будущем если будет не 1 слот, а несколько, его можно будет переопределить
        /// </summary>
        public int CurrentFuelCellsAmount
        {
            // Counts only fuel_cell in the input inventory; other items there are not counted.
            get { return SourceInventory.GetAmountResource(_fuelCellItem); }
        }

        public override BaseSceneSaveModel GetModel()
        {
            var savedModel = new FuelTankSaveModel();
            savedModel.CurrentFuelAmount = CurrentFuelCellsAmount;
            // "none" marks a tank with no control unit, matching what SetModel checks.
            savedModel.EcuId = ParentEcu != null ? ParentEcu.Id : "none";
            savedModel.InventorySaveModel = new InventoryBaseListSaveModel(GetInventoryList());
            return savedModel;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // A direct cast, so a model of another type throws instead of being ignored as in the
            // switch.
            var savedModel = (FuelTankSaveModel)saveModel;
            
            if (savedModel.EcuId == "none")
            {
                ParentEcu = null;
            }
            else
            {
                // An unknown EcuId leaves ParentEcu null and the tank not attached to any unit.
                ParentEcu = ElectricityManager.GetEcuById(savedModel.EcuId);
                if (ParentEcu != null)
                {
                    ParentEcu.AddFuelTank(this);
                }
            }
            if (savedModel.InventorySaveModel != null)
            {
                List<Inventory> inventoryList = new List<Inventory>();
                foreach (var model in savedModel.InventorySaveModel.InventoryList)
                {
                    inventoryList.Add(model.BuildInventoryBase());
                }

                // Replaces the inventories built in Init with the saved ones; list order is
                // source, then destination.
                SetInventoryList(inventoryList);
            }
        }
        
        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            ElectricityManager = gameManager.LevelManager.ElectricityManager;
            MainGameObject = gameObject;
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();
            // Both inventories have one slot each, so MaxFuelAmount equals one full stack of fuel
            // cells.
            SourceInventory.Init(1);
            DestinationInventory.Init(1);

            Item = item;

            //На всякий обезапас, мы ж не знаем, что эта бочонка попадет и в другие миссии
            _fuelCellItem = FactoryManager.ItemBasePool.GetItem("fuel_cell") as ItemResource;
            // When fuel_cell is not in the pool, MaxFuelAmount stays at its default and
            // TryGetFuelCells cannot be used.
            if (_fuelCellItem != null)
            {
                // For example a stack size of 10 and 1 slot gives 10.
                MaxFuelAmount = _fuelCellItem.MaxInSlot * SourceInventory.MaxSlotsAmount;
            }
            
            // Registers the tank with the manager; OnDestroy removes it.
            ElectricityManager.FuelTanks.Add(this);

            _isInitialized = true;
        }

        public List<Inventory> GetInventoryList()
        {
            var inventoryList = new List<Inventory>();
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                // Index 1 is read whenever Count is above 0, so a one-item list throws.
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        /// <summary>
        /// Пробуем забрать топливо из предтоплива (входящий инвентарь)
        /// </summary>
        /// <param name="neededFuelCells"></param>
        /// <returns></returns>
        public bool TryGetFuelCells(int neededFuelCells = 1)
        {
            // Cells are taken only when the output has room for one empty cell per cell taken;
            // the empty cells are added after the cells are removed.
            if (DestinationInventory.CanBeAddedItem("empty_fuel_cell", neededFuelCells)
                && SourceInventory.RemoveAmountResourceByName(_fuelCellItem.Names[0], neededFuelCells))
            {
                DestinationInventory.Add(
                    FactoryManager.ItemHolderFactory.CreateItemHolder(
                        FactoryManager.ItemBasePool.GetItem("empty_fuel_cell"), neededFuelCells));
                return true;
            }

            return false;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (pvc != null)
            {
                // The panel is kept so it can be refreshed while play goes on; without a player
                // nothing opens and the call still returns true.
                _panel = pvc.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>
                    {
                        { "fuel_tank_panel", "FuelTankPanel" },
                        { "model", this }
                    }) as FuelTankPanel;
            }

            return true;
        }

        /// <summary>
        /// Смена ECU. Выполняем для предмета очистку данных об предыдущем ECU в Parent Ecu и делаем регистрацию
        /// в новый ECU
        /// </summary>
        /// <param name="newEcu"></param>
        public void OnEcuChanged(ElectricalControlUnitInteractive newEcu)
        {
            // A null ECU is ignored, so the tank keeps its current parent.
            if (newEcu != null)
            {
                if (ParentEcu != null)
                    ParentEcu.RemoveFuelTank(this);
                ParentEcu = newEcu;
                ParentEcu.AddFuelTank(this);
            }
        }

        private void OnDestroy()
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveFuelTank(this);
            }

            if (ElectricityManager.FuelTanks.Contains(this))
            {
                ElectricityManager.FuelTanks.Remove(this);
            }
        }
    }
}
