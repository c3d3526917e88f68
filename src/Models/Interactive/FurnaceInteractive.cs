/*
 * Furnace that burns "wood" units from its one-slot fuel inventory and, while burning, converts
 * source items whose Conversion targets "furnace" into their listed results in the destination
 * inventory. Init must run first; Update does nothing before it. StartAction takes fuel and the
 * first fitting source item, then Update advances two clocks: one wood lasts 20 seconds and one
 * item takes 30. FinalizeItem, called from Update or a paid SkipIteration, outputs the results and
 * pulls the next item. When the fuel clock ends with no wood left, StopAction halts progress.
 */
namespace Assets.Scripts.Models.Interactive
{
    using Assets.Scripts;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.InventoryData;
    using Assets.Scripts.Controllers.MainManagers.DisplayManagers;
    using Assets.Scripts.Controllers.MainManagers.EventBus;
    using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
    using Assets.Scripts.Controllers.World.Base;
    using Assets.Scripts.Models.Interactive.Interfaces;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.Models.SaveModels;
    using Assets.Scripts.UI.GameUi.GameInventory;
    using System.Collections.Generic;
    using UnityEngine;

    public class FurnaceInteractive : MonoBehaviour, IHitable, IInitializable, IInventoryThing, IBaseInteractive,
        IMoveable, IStartable
    {
        public GameObject MainGameObject { get; set; }

        /// <summary>
        /// Id, который присваивается объекту при создании
        /// </summary>
        public int GlobalId { get; set; }


        /// <summary>
        /// Эффект плавающего дыма при открытии печки
        /// </summary>
        public ParticleSystem SmokeParticles;

        /// <summary>
        /// Свет обозначающий то, что печка включена
        /// </summary>
        public GameObject LightGameObject;

        /// <summary>
        /// Поленья в печке, обозначающие, что печка включена
        /// </summary>
        public GameObject WoodsGameObject;

        /// <summary>
        /// Звук, обозначающий, что печка включена
        /// </summary>
        public AudioSource AudioSource;

        /// <summary>
        /// Инвентарь печки, отвечающий за отображение и список топлива
        /// </summary>
        public Inventory FuelInventory;

        /// <summary>
        /// Исходные обрабатываемые предметы
        /// </summary>
        public Inventory SourceInventory;

        /// <summary>
        /// Готовые предметы
        /// </summary>
        public Inventory DestinationInventory;

        /// <summary>
        /// Current health, lowered by Hit. Its inspector value at Init becomes the maximum returned
        /// by GetMaxHp.
        /// </summary>
        public float StrengthPoints;

        private float _maxHp;
        /// <summary>
        /// Parent saved by Grab and restored by Place.
        /// </summary>
        private Transform _oldParentTransform;


        
        private GameManager _gameManager;

        /// <summary>
        /// Панель на которой будут отображаться топливо, исходя сырье и готовая продукция
        /// </summary>
        private FurnacePanel _panel;

        /// <summary>
        /// Текущее обрабатываемое сырье
        /// </summary>
        private ItemProcessStatus _processStatus;

        //Количество ячеек инвентарей для топлива 1
        private const int FUEL_INV_SLOTS_AMOUNT = 1;

        //Количество ячеек инвентарей для обрабатываемого объекта 2
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;

        //Количество ячеек инвентарей для готовых предмоетов 2
        private const int DEST_INV_SLOTS_AMOUNT = 2;
        private bool _isInitialized;

        /// <summary>
        /// Builds fresh inventories on each call, replacing any earlier ones and their contents.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            FuelInventory = new Inventory();
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            FuelInventory.Init(FUEL_INV_SLOTS_AMOUNT);
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);
            // Lets items added to the source while burning start converting at once.
            // SetInventoryList moves this subscription when the inventories are replaced.
            SourceInventory.OnChange += OnSourceInventoryChanged;

            _maxHp = StrengthPoints;

            // Timings are in seconds of Time.deltaTime: each wood burns 20, each item converts in
            // 30, and skipping a whole conversion costs 10. SkipPrice starts at 0, so nothing can
            // be skipped yet.
            _processStatus = new ItemProcessStatus();
            _processStatus.FullFuelBurnTime = 20;
            _processStatus.FullResourceConversionTime = 30;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;

            // Turns off the smoke, light, logs and sound, so a fresh furnace starts idle.
            StopAction();

            _isInitialized = true;
        }

        /// <summary>
        /// Ignored while already running. Fuel kept from an earlier run counts, because GetSomeFuel
        /// keeps a held fuel item. Without fuel, OnProgress stays false and Update advances
        /// nothing.
        /// </summary>
        public void StartAction()
        {
            if (_processStatus.OnProgress)
            {
                return;
            }

            GetSomeFuel();
            if (_processStatus.ItemFuel != null)
            {
                ActivateBurnEffect();
                ProcessSourceItem();
                _processStatus.OnProgress = true;
            }

            // The start event is published whenever an item is held, including one kept from an
            // earlier stop.
            if (_processStatus.ItemProcessing != null)
            {
                EventBus.Instance.Publish(Topic.OnConvertItemStarted, new ConvertItemMessage(Topic.OnConvertItemStarted, ConvertDevice.Furnace, _processStatus.ItemProcessing.Names[0], 1));
            }

        }

        /// <summary>
        /// Paid finish: it runs only when an item is processing and the decayed SkipPrice is above
        /// zero and affordable. WriteMoney gets the new balance and the negative change; for
        /// example, 25 coins at price 6 write 19 with -6.
        /// </summary>
        public void SkipIteration()
        {
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                int money = _gameManager.GameMoney.GetMoneyAmount();
                if (money >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(money - _processStatus.SkipPrice, -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// Ищем первый подходящий item для обработки и забираем его из исходного инвентаря, взводим статутус
        /// </summary>
        private void ProcessSourceItem()
        {
            if (_processStatus.ItemProcessing != null)
            {
                return;
            }

            // Scans the slots in order and takes the first usable one. A furnace resource whose
            // results do not fit is skipped, so a later slot can still be used.
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                ItemHolder itemHolder = SourceInventory.Slots[i].PlacedItem;
                if (itemHolder != null)
                {
                    if (itemHolder.Amount > 0)
                    {
                        if (itemHolder.Item is ItemResource)
                        {
                            ItemResource itemResource = itemHolder.Item as ItemResource;
                            if (itemResource.Conversion != null)
                            {
                                if (itemResource.Conversion.ConverterType == "furnace")
                                {
                                    bool canResultBeAdded = true;
                                    // Each result is checked against the destination on its own;
                                    // any one that does not fit rules the item out.
                                    foreach (var convertResult in itemResource.Conversion.ConvertResult)
                                    {
                                        if (!DestinationInventory.CanBeAddedItem(convertResult.Key, convertResult.Value))
                                        {
                                            canResultBeAdded = false;
                                            break;
                                        }
                                    }

                                    if (!canResultBeAdded)
                                    {
                                        continue;
                                    }

                                    _processStatus.ItemProcessing = itemResource;
                                    _processStatus.CurrentResourceConversionTime = 0;
                                    _processStatus.SkipPrice = _processStatus.FullSkipPrice;
                                    // One unit is taken per conversion, and the slot is emptied
                                    // when its holder reaches zero.
                                    itemHolder.Amount--;
                                    if (itemHolder.Amount == 0)
                                    {
                                        SourceInventory.Slots[i].PlacedItem = null;
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }

            // Only a running furnace advances. Each frame adds deltaTime to the fuel clock and,
            // while an item is held, to the conversion clock.
            if (_processStatus.OnProgress)
            {
                float deltaTick = Time.deltaTime;
                _processStatus.CurrentFuelBurnTime += deltaTick;

                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += deltaTick;
                    // The price falls with the time left and is rounded up. At 12 of 30 seconds,
                    // 10 × 18/30 = 6. At 29.5 seconds, 10 × 0.5/30 ≈ 0.17 rounds up to 1, so the
                    // price reaches 0 only at the end.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }

                // When the wood is spent, the clock resets and the next wood is taken. With none
                // left, the furnace stops but keeps ItemProcessing and its conversion time, which
                // resume on the next StartAction. With new wood and no item held, the next source
                // item is started.
                if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime)
                {
                    _processStatus.CurrentFuelBurnTime = 0;
                    _processStatus.ItemFuel = null;
                    GetSomeFuel();
                    if (_processStatus.ItemFuel == null)
                    {
                        StopAction();
                        if (_panel != null)
                        {
                            _panel.Refresh();
                        }
                    }
                    else
                    {
                        if (_processStatus.ItemProcessing == null)
                        {
                            ProcessSourceItem();
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Creates each result by name and amount and places it. It then takes the next source item
        /// at once, even when called from SkipIteration while the furnace is stopped.
        /// </summary>
        private void FinalizeItem()
        {
            foreach (var convertResult in (_processStatus.ItemProcessing as ItemResource).Conversion.ConvertResult)
            {
                PlaceResult(FactoryManager.ItemHolderFactory.GetItem(convertResult.Key, convertResult.Value));
            }
            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0;

            ProcessSourceItem();

            if (_panel != null)
            {
                _panel.Refresh();
            }

        }

        /// <summary>
        /// Only clears OnProgress and hides the effects; the fuel item, the held item and both
        /// clocks keep their values.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            WoodsGameObject.SetActive(false);
            AudioSource.Stop();
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The panel is opened on the level's player, not on the pvc argument.
            var playerViewController = _gameManager.LevelManager.Player;
            var panel = playerViewController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>
            {
                    { "item_convert_panel", "FurnacePanel" },
                    { "startable_object", this }
            }) as FurnacePanel;
            _panel = panel;
            panel.SetInventories(FuelInventory, SourceInventory, DestinationInventory);
            // Flags both inventories so the panel redraws them on the Refresh below.
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();

            return true;
        }

        /// <summary>
        /// Damage is DamagePoints times damageCoeff; for example, 100 points hit for 10 × 1.5 drop
        /// to 85. At 0 or below, the furnace asks the world creator to remove it.
        /// </summary>
        public void Hit(ItemBase item, float damageCoeff)
        {
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        public void SetMaxHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        /// <summary>
        /// The order is fuel, source, destination, and SetInventoryList reads the same indices.
        /// </summary>
        public List<Inventory> GetInventoryList()
        {
            var inventoryList = new List<Inventory>();
            inventoryList.Add(FuelInventory);
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            // A non-empty list must hold three entries. The change handler is removed from the old
            // source before the swap and added to the new one.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                UnsubscribeSourceInventoryChangeEvent();
                FuelInventory = inventoryList[0];
                SourceInventory = inventoryList[1];
                DestinationInventory = inventoryList[2];
                SourceInventory.OnChange += OnSourceInventoryChanged;
            }
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = this.transform.parent;
            // Attaches to the player's carry point at zero local offset and makes the body
            // kinematic, so physics does not move it while carried.
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            // Returns under the saved parent with physics back on. Setting parent this way keeps
            // the current world position.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        #region Private methods

        private void OnDestroy()
        {
            UnsubscribeSourceInventoryChangeEvent();
        }

        private void UnsubscribeSourceInventoryChangeEvent()
        {
            if (SourceInventory != null)
            {
                SourceInventory.OnChange -= OnSourceInventoryChanged;
            }
        }

        /// <summary>
        /// Изменение входящего инвентаря. Если консервация объекта начата, но в процессе поменялся входящий инвентарь,
        /// обрабатываем этот процесс, даже если его не было в инвентаре первоначально и обрабатывался он после пополнения
        /// </summary>
        private void OnSourceInventoryChanged()
        {
            // Acts only while burning with fuel; ProcessSourceItem itself returns early if an item
            // is already held.
            if (_processStatus.OnProgress && _processStatus.ItemFuel != null)
            {
                ProcessSourceItem();
            }
        }

        /// <summary>
        /// Извлекаем топливо из инвентаря для топлива, если оно там есть, то запоминаем новый объект топлива с дефолтными
        /// значениями, обновляем панельку и включаем эффект горения. Стараемся не трогать исходный объект из инвентаря
        /// </summary>
        private void GetSomeFuel()
        {
            // A held fuel item is never replaced here; Update clears it when its burn time ends.
            if (_processStatus.ItemFuel != null)
            {
                return;
            }

            bool isRemoved = FuelInventory.RemoveAmountResourceByName("wood", 1);
            if (isRemoved)
            {
                // The fuel record comes from the item pool, not from the inventory stack, and the
                // burn clock restarts from 0.
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0;
                if (_panel != null)
                {
                    _panel.Refresh();
                }

                ActivateBurnEffect();
            }
        }

        private void ActivateBurnEffect()
        {
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            WoodsGameObject.SetActive(true);
            AudioSource.Play();
        }

        //Метод для вывода напрямую и через уведомление результата конвертации
        private void PlaceResult(ItemHolder itemHolder)
        {
            // The finish event carries the result's name and amount and is published before the
            // holder is added to the destination.
            EventBus.Instance.Publish(Topic.OnConvertItemFinished, new ConvertItemMessage(Topic.OnConvertItemFinished, ConvertDevice.Furnace, itemHolder.Item.Names[0], itemHolder.Amount));
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            // Removal goes through the world creator rather than destroying the object directly.
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
        #endregion
    }
}
