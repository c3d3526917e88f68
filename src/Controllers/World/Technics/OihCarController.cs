/*
 * A drivable vehicle component that keeps a condition value for each car part, a fuel level and a
 * trunk inventory, and feeds player input into the EVP VehicleController. Init has to run first:
 * Update does nothing until it sets _initialized, and it builds the dictionaries that SetCarData,
 * RepairCarPart, CanDrive and GetModel read. While the player's WorldInteractionController points
 * at this car, Update turns the accel and steer modifiers into vehicle input, burns fuel in
 * proportion to speed, wears parts down and moves the gauge needles. Otherwise it brakes lightly
 * and times how long the car lies on its side, raising NeedRespawn. GetModel and SetCarData
 * convert to and from CarSaveModel.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using EVP;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    using static Assets.Scripts.Models.FactoryManager;
    public class OihCarController : MonoBehaviour, IBaseInteractive
    {
        /// <summary>
        /// Toggled together with CarHeadlightGo by SwitchHeadlight.
        /// </summary>
        public Light CarHeadlight;
        public GameObject CarHeadlightGo;
        /// <summary>
        /// Turned each driven frame to -steerInput * 100 degrees about its local z axis.
        /// </summary>
        public Transform SteeringWheelObject;
        public GameObject TrunkObject;
        public GameObject HoodObject;

        /// <summary>
        /// Gauge needles rotated about local z by ProcessArrows.
        /// </summary>
        public Transform SpeedArrow;
        public Transform GasLevelArrow;
        public Transform RpmArrow;

        /// <summary>
        /// Measured in the same units as MaxGasLevel, which is 60; for example, 30 gives a Gasoline
        /// condition of 50.
        /// </summary>
        public float InitGasLevel;
        /// <summary>
        /// Copied into CarPartsConditions by Init; SetCarData overwrites them when a save is
        /// loaded.
        /// </summary>
        public float InitBodyCondition;
        public float InitBeltsCondition;
        public float InitOilCondition;
        public float InitSparkPlugsCondition;
        public float InitWheelFLCondition;
        public float InitWheelFRCondition;
        public float InitWheelRLCondition;
        public float InitWheelRRCondition;

        public GameObject PlayerPlaceInCar;
        public GameObject ExitPoint;

        private Transform _cachedTransform;
        private GameManager _gameManager;
        private PlayerViewController _player;
        /// <summary>
        /// The wheel's rest angles, captured in Init; only z is replaced each frame, so x and y
        /// keep their authored values.
        /// </summary>
        private Vector3 _sterWheelRot;
        
        /// <summary>
        /// Accumulated throttle and steer values, each clamped to [-1, 1].
        /// </summary>
        private float _currentAccel;
        private float _currentSteer;

        /// <summary>
        /// Seconds the car has been rolled past 60 degrees without a break while nobody drives it.
        /// </summary>
        private float _tornUpTime;

        /// <summary>
        /// Guards Update until Init has finished building all state.
        /// </summary>
        private bool _initialized;

        #region IBaseInteractive implementation

        public bool OneTimeUse { get; set; }
        /// <summary>
        /// Added to the throttle every driven frame. Zero drops throttle to 0 at once. Update
        /// forces it to 0 when CanDrive fails or the tank is empty.
        /// </summary>
        public float AccelModifier { get; set; }
        /// <summary>
        /// Added to the steer value every driven frame; zero recentres steering at once.
        /// </summary>
        public float SteeringModifier { get; set; }
        public VehicleController VehicleContr { get; set; }
        public VehicleAudio VehicleAudio { get; set; }
        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }
        public string PrefabName { get; set; }
        /// <summary>
        /// Reduced by Update while driving. The Gasoline condition is always derived from it as 100
        /// * GasLevel / MaxGasLevel.
        /// </summary>
        public float GasLevel { get; set; }
        public float MaxGasLevel { get; set; }

        /// <summary>
        /// The spare item used to repair each part. Body has no entry; it is repaired with metal
        /// fragments instead.
        /// </summary>
        public Dictionary<CarPartType, ItemBase> CarPartsTypes { get; set; }
        /// <summary>
        /// Repair caps Body at 100, and RecalculateConditions keeps every entry from going below 0.
        /// </summary>
        public Dictionary<CarPartType, float> CarPartsConditions { get; set; }
        /// <summary>
        /// A display key for every part, including Body and Gasoline.
        /// </summary>
        public Dictionary<CarPartType, string> CarPartsNames { get; set; }

        public InventoryBox TrunkInventory { get; set; }

        /// <summary>
        /// Set by Update after more than 3 seconds on the car's side. The next Use rights the car
        /// instead of entering it.
        /// </summary>
        public bool NeedRespawn { get; set; }

        /// <summary>
        /// The order matters: MaxGasLevel must be set before the Gasoline percentage is computed,
        /// and the hood controller is attached after the dictionaries exist. _initialized is set
        /// last so that Update never sees half-built state.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The cached player is what Use, RepairCarPart and Update act on.
            _player = _gameManager.LevelManager.Player;
            _cachedTransform = transform;

            MainGameObject = gameObject;

            VehicleContr = gameObject.GetComponent<VehicleController>();
            VehicleAudio = gameObject.GetComponent<VehicleAudio>();

            MaxGasLevel = 60f;

            _sterWheelRot = SteeringWheelObject.transform.localEulerAngles;

            PrefabName = "Pickup";

            // The trunk is added at runtime as an empty 8-slot box that is marked Undestroyable.
            TrunkInventory = TrunkObject.AddComponent<InventoryBox>();
            TrunkInventory.MaxSlots = 8;
            TrunkInventory.InitialItems = new Dictionary<string, int>()
            {
            };
            TrunkInventory.Name = "Trunk";
            TrunkInventory.Init(_gameManager);
            TrunkInventory.Undestroyable = true;

            CarPartsNames = new Dictionary<CarPartType, string>();
            CarPartsNames[CarPartType.Body] = "ui-car_part-body";
            CarPartsNames[CarPartType.Oil] = "ui-car_part-oil";
            CarPartsNames[CarPartType.Belts] = "ui-car_part-belts";
            CarPartsNames[CarPartType.SparkPlugs] = "ui-car_part-spark_plugs";
            CarPartsNames[CarPartType.Gasoline] = "ui-car_part-gasoline";
            CarPartsNames[CarPartType.FrontLeftWheel] = "ui-car_part-fl_wheel";
            CarPartsNames[CarPartType.FrontRightWheel] = "ui-car_part-fr_wheel";
            CarPartsNames[CarPartType.RearLeftWheel] = "ui-car_part-rl_wheel";
            CarPartsNames[CarPartType.RearRightWheel] = "ui-car_part-rr_wheel";

            CarPartsConditions = new Dictionary<CarPartType, float>();
            CarPartsConditions[CarPartType.Body] = InitBodyCondition;
            CarPartsConditions[CarPartType.Oil] = InitOilCondition;
            CarPartsConditions[CarPartType.Belts] = InitBeltsCondition;
            CarPartsConditions[CarPartType.SparkPlugs] = InitSparkPlugsCondition;
            GasLevel = InitGasLevel;
            // Example: with InitGasLevel 15, this gives 100 * 15 / 60 = 25.
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] = InitWheelFLCondition;
            CarPartsConditions[CarPartType.FrontRightWheel] = InitWheelFRCondition;
            CarPartsConditions[CarPartType.RearLeftWheel] = InitWheelRLCondition;
            CarPartsConditions[CarPartType.RearRightWheel] = InitWheelRRCondition;

            // A virtual hook, so subclasses can map parts to different spare items.
            OnInitialize();

            var hoodController = HoodObject.AddComponent<CarHoodController>();
            hoodController.Init(_gameManager);
            hoodController.SetCar(this);

            _initialized = true;
        }

        /// <summary>
        /// All four wheels share the same "car_wheel" item. Body gets no spare.
        /// </summary>
        protected virtual void OnInitialize()
        {
            CarPartsTypes = new Dictionary<CarPartType, ItemBase>();
            CarPartsTypes[CarPartType.Oil] = ItemBasePool.GetItem("car_oil");
            CarPartsTypes[CarPartType.Belts] = ItemBasePool.GetItem("car_belts");
            CarPartsTypes[CarPartType.SparkPlugs] = ItemBasePool.GetItem("car_spark_plugs");
            CarPartsTypes[CarPartType.Gasoline] = ItemBasePool.GetItem("Gasoline");
            CarPartsTypes[CarPartType.FrontLeftWheel] = ItemBasePool.GetItem("car_wheel");
            CarPartsTypes[CarPartType.FrontRightWheel] = ItemBasePool.GetItem("car_wheel");
            CarPartsTypes[CarPartType.RearLeftWheel] = ItemBasePool.GetItem("car_wheel");
            CarPartsTypes[CarPartType.RearRightWheel] = ItemBasePool.GetItem("car_wheel");
        }

        /// <summary>
        /// Must follow Init, because it writes into the dictionaries Init creates. The trunk
        /// contents are replaced only when the save holds an inventory list and the trunk exists.
        /// </summary>
        public void SetCarData(CarSaveModel carModel)
        {
            if (carModel.InventoryList.InventoryList != null && TrunkInventory != null)
            {
                var inventoryList = new List<Inventory>();
                foreach (var item in carModel.InventoryList.InventoryList)
                {
                    inventoryList.Add(item.BuildInventoryBase());
                }
                TrunkInventory.SetInventoryList(inventoryList);
            }

            CarPartsConditions[CarPartType.Body] = carModel.BodyCondition;
            CarPartsConditions[CarPartType.Oil] = carModel.OilCondition;
            CarPartsConditions[CarPartType.Belts] = carModel.BeltCondition;
            CarPartsConditions[CarPartType.SparkPlugs] = carModel.SparkPlugsCondition;
            GasLevel = carModel.GasLevel;
            // The Gasoline condition is not saved. It is rebuilt here from the restored GasLevel.
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] = carModel.WheelFLCondition;
            CarPartsConditions[CarPartType.FrontRightWheel] = carModel.WheelFRCondition;
            CarPartsConditions[CarPartType.RearLeftWheel] = carModel.WheelRLCondition;
            CarPartsConditions[CarPartType.RearRightWheel] = carModel.WheelRRCondition;

            transform.position = carModel.Position;
            transform.localEulerAngles = carModel.Rotation;
        }

        /// <summary>
        /// Returns true in every case. The pvc argument is not read; the cached player is used. A
        /// car flagged for respawn is righted rather than entered, and entry is refused while the
        /// player is underwater.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (NeedRespawn)
            {
                Respawn();
                return true;
            }
            if (_player.PlayerStatsController.IsUnderWater)
                return true;
            // This assignment is the reference that Update and IsUsing compare against to decide
            // whether this car is being driven.
            _player.WorldInteractionController.CarController = this;
            _player.WorldInteractionController.EnterCar();
            return true;
        }

        /// <summary>
        /// Looks the player up through LevelManager on each call rather than using the cached one.
        /// </summary>
        public bool IsUsing()
        {
            var player = _gameManager.LevelManager.Player;
            return player.WorldInteractionController.CarController == this;
        }

        /// <summary>
        /// Each object is flipped on its own, so two objects that start out of step stay out of
        /// step.
        /// </summary>
        public void SwitchHeadlight()
        {
            CarHeadlight.gameObject.SetActive(!CarHeadlight.gameObject.activeSelf);
            CarHeadlightGo.gameObject.SetActive(!CarHeadlightGo.gameObject.activeSelf);
        }

        /// <summary>
        /// Pays for a repair from the player's inventory. Gasoline draws from one medium gas can,
        /// Body uses metal fragments, and any other part is swapped for a better spare. When the
        /// player lacks the resource, nothing changes.
        /// </summary>
        public void RepairCarPart(CarPartType partType)
        {
            if (partType == CarPartType.Gasoline)
            {
                // Only the first gas can found is used, even if more are carried.
                var gasCanCount = _player.InventoryController.PlayerInventory.GetAmountResource(ItemBasePool.GetItem("gas_can_medium"));
                if (gasCanCount > 0)
                {
                    var gasCan = _player.InventoryController.PlayerInventory.GetItemHolderByItemName("gas_can_medium") as LiquidCanItemHolder;
                    // Pours at most the free tank space. Example: GasLevel 50 leaves 10 free. A
                    // can with 25 fills the tank to 60 and keeps 15; a can with 4 brings it to 54
                    // and is emptied.
                    var gasLevelToSet = MaxGasLevel - GasLevel;
                    if (gasLevelToSet > gasCan.FluidAmount)
                    {
                        GasLevel += gasCan.FluidAmount;
                        gasCan.FluidAmount = 0f;
                    }
                    else
                    {
                        GasLevel += gasLevelToSet;
                        gasCan.FluidAmount -= gasLevelToSet;
                    }
                    CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
                }
            }
            else if (partType == CarPartType.Body)
            {
                var useItem = ItemBasePool.GetItem("metal_fragment");
                var fragmentsCount = _player.InventoryController.PlayerInventory.GetAmountResource(useItem);
                // One fragment per missing condition point, with the current value floored.
                // Example: Body 72.6 needs 28 fragments. With 10 fragments, all 10 are used and
                // Body reaches 82.6.
                var depreciation = 100 - Mathf.FloorToInt(CarPartsConditions[CarPartType.Body]);

                // With at least as many fragments as needed, only the needed ones are used and the
                // body reaches 100.
                if (depreciation <= fragmentsCount)
                {
                    _player.InventoryController.PlayerInventory.RemoveAmountResource(useItem, depreciation);
                    CarPartsConditions[CarPartType.Body] = 100f;
                }
                else
                {
                    _player.InventoryController.PlayerInventory.RemoveAmountResource(useItem, fragmentsCount);
                    CarPartsConditions[CarPartType.Body] += fragmentsCount;
                }
            }
            else
            {
                // Relies on partType having an entry in CarPartsTypes.
                var spareCount = _player.InventoryController.PlayerInventory.GetAmountResource(CarPartsTypes[partType]);
                if (spareCount > 0)
                {
                    var spareItem = _player.InventoryController.PlayerInventory.GetItemHolderByItemName(CarPartsTypes[partType].Names[0]);
                    // The spare's condition is a fraction, so it is scaled by MaxConditionPoints
                    // to the car's scale before comparing.
                    var itemCondition = spareItem.Condition * spareItem.Item.MaxConditionPoints;
                    if (itemCondition > CarPartsConditions[partType])
                    {
                        // The condition values are swapped and no item is used up. Example: a
                        // spare at 0.9 of 100 points replaces a part at 40, so the car gets 90 and
                        // the spare becomes 0.4. A spare that is not better is left alone.
                        spareItem.Condition = CarPartsConditions[partType] / spareItem.Item.MaxConditionPoints;
                        CarPartsConditions[partType] = itemCondition;
                        // Marks the bag and refreshes the quick slots so the UI shows the spare's
                        // new condition.
                        _player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
                        _player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
                    }
                }
            }
        }
        #endregion

        private void Update()
        {
            if (!_initialized)
                return;
            // A car nobody drives gets zero steer and throttle and a 0.3 brake to hold it in
            // place. It only tracks tipping, and the early return means it uses no fuel and takes
            // no wear.
            if (_player.WorldInteractionController.CarController != this)
            {
                VehicleContr.steerInput = 0f;
                VehicleContr.throttleInput = 0f;
                VehicleContr.brakeInput = 0.3f;
                if (!NeedRespawn)
                {
                    // DeltaAngle maps roll into [-180, 180]. Only a roll beyond 60 degrees either
                    // way counts. Example: z 90 counts, while z 300 (which is -60) does not.
                    var eZ = Mathf.DeltaAngle(0f, _cachedTransform.localEulerAngles.z % 360);
                    if (((eZ < 181) && (eZ > 60)) || ((eZ < -60) && (eZ > -181)))
                        _tornUpTime += Time.deltaTime;
                    else
                        _tornUpTime = 0;

                    // The timer resets as soon as the roll returns within range, so the 3 seconds
                    // must be continuous.
                    if (_tornUpTime > 3)
                    {
                        NeedRespawn = true;
                    }
                }
                return;
            }

            // A dead core part or an empty tank cuts throttle, but steering still works.
            if (!CanDrive() || GasLevel <= 0f)
            {
                AccelModifier = 0f;
            }
            // Ramps by the modifier each frame. Example: 0.1 per frame reaches full throttle after
            // 10 frames.
            if (AccelModifier != 0f)
            {
                _currentAccel += AccelModifier;
                if (_currentAccel > 1f)
                    _currentAccel = 1f;
                if (_currentAccel < -1f)
                    _currentAccel = -1f;
            }
            else
            {
                _currentAccel = 0f;
            }

            if (SteeringModifier != 0f)
            {
                _currentSteer += SteeringModifier;
                if (_currentSteer > 1f)
                    _currentSteer = 1f;
                if (_currentSteer < -1f)
                    _currentSteer = -1f;
            }
            else
            {
                _currentSteer = 0f;
            }
            
            VehicleContr.steerInput = _currentSteer;
            VehicleContr.throttleInput = _currentAccel;

            // Wear and fuel use scale with absolute speed and frame time. Example: speed 20 at dt
            // 0.02 gives tick 0.01 and fuel loss 0.002, and adds 0.2 to the PlayerDrived rating.
            var tickValue = 1.5f * Time.deltaTime * Mathf.Abs(VehicleContr.speed) / 60f;
            var gasLevelLoss = tickValue / 5f;
            GasLevel -= gasLevelLoss;
            _gameManager.LevelManager.Player.PlayerStatsController.Ratings.PlayerDrived += gasLevelLoss * 100f;

            RecalculateConditions(tickValue);

            ProcessArrows();
            _sterWheelRot.z = -VehicleContr.steerInput * 100f;
            SteeringWheelObject.localEulerAngles = _sterWheelRot;
        }

        /// <summary>
        /// Maps values to needle angles. Speed 0 sits at 145 degrees and a speed of 200/3 at -145.
        /// A full tank sits at -60 and an empty one at 60. RPM 0 sits at 133 and 6000 at -107.
        /// </summary>
        private void ProcessArrows()
        {
            var sAngles = SpeedArrow.localEulerAngles;
            sAngles.z = 145f - 290f * ((3f * VehicleContr.speed) / 200f);
            SpeedArrow.localEulerAngles = sAngles;

            var gAngles = GasLevelArrow.localEulerAngles;
            gAngles.z = 60f - 120f * (GasLevel / MaxGasLevel);
            GasLevelArrow.localEulerAngles = gAngles;

            var rAngles = RpmArrow.localEulerAngles;
            rAngles.z = 133f - 240f * (VehicleAudio.simulatedEngineRpm / 6000f);
            RpmArrow.localEulerAngles = rAngles;
        }

        /// <summary>
        /// Wheels and Gasoline are not checked here; Update checks fuel separately through
        /// GasLevel.
        /// </summary>
        public bool CanDrive()
        {
            return CarPartsConditions[CarPartType.Body] > 0 &&
                   CarPartsConditions[CarPartType.Oil] > 0 &&
                   CarPartsConditions[CarPartType.Belts] > 0 &&
                   CarPartsConditions[CarPartType.SparkPlugs] > 0;
        }

        /// <summary>
        /// Rates per unit of tick: oil wears fastest (0.22) and body slowest (0.021). Gasoline is
        /// recomputed from GasLevel, not worn. Values are floored at 0, with no upper cap here.
        /// </summary>
        private void RecalculateConditions(float speedValue)
        {
            CarPartsConditions[CarPartType.Body] -= (0.021f * speedValue);
            CarPartsConditions[CarPartType.Oil] -= (0.22f * speedValue);
            CarPartsConditions[CarPartType.Belts] -= (0.05f * speedValue);
            CarPartsConditions[CarPartType.SparkPlugs] -= (0.075f * speedValue);
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] -= (0.034f * speedValue);
            CarPartsConditions[CarPartType.FrontRightWheel] -= (0.035f * speedValue);
            CarPartsConditions[CarPartType.RearLeftWheel] -= (0.034f * speedValue);
            CarPartsConditions[CarPartType.RearRightWheel] -= (0.033f * speedValue);

            if (CarPartsConditions[CarPartType.Body] < 0f)
                CarPartsConditions[CarPartType.Body] = 0f;
            if (CarPartsConditions[CarPartType.Oil] < 0f)
                CarPartsConditions[CarPartType.Oil] = 0f;
            if (CarPartsConditions[CarPartType.Belts] < 0f)
                CarPartsConditions[CarPartType.Belts] = 0f;
            if (CarPartsConditions[CarPartType.SparkPlugs] < 0f)
                CarPartsConditions[CarPartType.SparkPlugs] = 0f;
            if (CarPartsConditions[CarPartType.Gasoline] < 0f)
                CarPartsConditions[CarPartType.Gasoline] = 0f;
            if (CarPartsConditions[CarPartType.FrontLeftWheel] < 0f)
                CarPartsConditions[CarPartType.FrontLeftWheel] = 0f;
            if (CarPartsConditions[CarPartType.FrontRightWheel] < 0f)
                CarPartsConditions[CarPartType.FrontRightWheel] = 0f;
            if (CarPartsConditions[CarPartType.RearLeftWheel] < 0f)
                CarPartsConditions[CarPartType.RearLeftWheel] = 0f;
            if (CarPartsConditions[CarPartType.RearRightWheel] < 0f)
                CarPartsConditions[CarPartType.RearRightWheel] = 0f;
        }

        /// <summary>
        /// Zeroes only the roll (z) and resets the tilt timer. Position and the x and y rotation
        /// are kept. Does nothing unless NeedRespawn is set.
        /// </summary>
        public void Respawn()
        {
            if (NeedRespawn)
            {
                var eVec = _cachedTransform.localEulerAngles;
                eVec.z = 0f;
                _cachedTransform.localEulerAngles = eVec;

                _tornUpTime = 0f;

                NeedRespawn = false;
            }
        }

        /// <summary>
        /// Saves GasLevel but no Gasoline condition; SetCarData derives that from GasLevel again.
        /// TrunkInventory must exist, so Init must have run.
        /// </summary>
        public CarSaveModel GetModel()
        {
            var model = new CarSaveModel();

            model.PrefabName = PrefabName;
            model.BeltCondition = CarPartsConditions[CarPartType.Belts];
            model.BodyCondition = CarPartsConditions[CarPartType.Body];
            model.GasLevel = GasLevel;
            model.OilCondition = CarPartsConditions[CarPartType.Oil];
            model.SparkPlugsCondition = CarPartsConditions[CarPartType.SparkPlugs];
            model.WheelFLCondition = CarPartsConditions[CarPartType.FrontLeftWheel];
            model.WheelFRCondition = CarPartsConditions[CarPartType.FrontRightWheel];
            model.WheelRLCondition = CarPartsConditions[CarPartType.RearLeftWheel];
            model.WheelRRCondition = CarPartsConditions[CarPartType.RearRightWheel];

            var tr = transform;

            model.Position = tr.position;
            model.Rotation = tr.localEulerAngles;

            model.InventoryList = new InventoryBaseListSaveModel(TrunkInventory.GetInventoryList());

            return model;
        }
    }
}
