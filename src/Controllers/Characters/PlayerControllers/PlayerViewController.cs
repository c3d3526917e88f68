/*
 * Root player component: it creates and wires the player's subcontrollers, drives them each frame,
 * and takes hits as an IHitable. Init must run first. It caches the transform before initializing
 * PlayerMovementController, which reads CachedTransform, then creates the stats, interaction,
 * inventory, input and equipment controllers, and sets Initialized last. LinkPlayerUi adds the UI
 * component afterwards, and the methods that go through PlayerUiController, such as SetAutoAimMode
 * and CreateWorldObject, need it to have run. Update passes Time.deltaTime to OnUpdate. OnUpdate
 * does nothing before Init or while the stats controller reports the player inactive, and
 * otherwise updates stats, world interaction, the current action, movement, input and crafting in
 * that order.
 */
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.PlayerControls;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    using static Assets.Scripts.Models.FactoryManager;
    public class PlayerViewController : MonoBehaviour, IHitable
    {
        /// <summary>
        /// Set in Init before PlayerMovementController.Initialize, which reads it through
        /// ResetPrevPosition.
        /// </summary>
        public Transform CachedTransform { get; private set; }

        public GameManager GameManager { get; protected set; }
        public PlayerDataSerializationController DataSerializationController { get; private set; }
        public PlayerMovementController PlayerMovementController { get; private set; }
        public PlayerCraftController CraftController { get; protected set; }
        public PlayerCameraFxController PlayerCameraFxController { get; private set; }
        public PlayerStatsController PlayerStatsController { get; protected set; }
        public PlayerWorldInteractionController WorldInteractionController { get; protected set; }
        public PlayerInventoryController InventoryController { get; protected set; }
        public InputController InputController { get; protected set; }
        public PlayerEquipmentController PlayerEquipmentController { get; private set; }
        public PlayerUiController PlayerUiController { get; private set; }

        public bool Initialized { get; private set; }
        public BasePlayerAction CurrentPlayerAction { get; set; }
        
        /// <summary>
        /// Needs PlayerMovementController and PlayerEquipmentController components on the same
        /// GameObject. If either is missing, GetComponent returns null and the following Initialize
        /// call throws.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            CachedTransform = transform;
            PlayerMovementController = gameObject.GetComponent<PlayerMovementController>();
            PlayerMovementController.Initialize(GameManager);
            DataSerializationController = new PlayerDataSerializationController(GameManager);
            CraftController = new PlayerCraftController(GameManager);
            PlayerCameraFxController = new PlayerCameraFxController(GameManager);
            PlayerCameraFxController.InitializeScreenEffectsController();
            PlayerStatsController = new PlayerStatsController(GameManager);

            WorldInteractionController = new PlayerWorldInteractionController(GameManager);
            InventoryController = new PlayerInventoryController(GameManager);
            InputController = new InputController(GameManager);
            PlayerEquipmentController = gameObject.GetComponent<PlayerEquipmentController>();
            PlayerEquipmentController.Initialize(GameManager);

            

            // Set last, so OnUpdate skips every frame until all controllers exist.
            Initialized = true;
        }

        public void LinkPlayerUi()
        {
            // AddComponent adds a new PlayerUiController on each call, and the equipment is then
            // reset to empty hands.
            PlayerUiController = gameObject.AddComponent<PlayerUiController>();
            PlayerUiController.Init(GameManager);
            PlayerEquipmentController.SetEmptyHands();
        }

        public void InitPlayerTarget()
        {
            // The ImTarget component is optional; without it nothing is done.
            ImTarget target = GetComponent<ImTarget>();
            if (target != null)
            {
                target.Init(GameManager);
            }
        }

        public void SetNewGameSettings()
        {
            // Starts the play clock and counters from zero. The knife and five water bottles go to
            // the quick slots, and the antidotes, canned fish and green keycard go to the
            // inventory.
            PlayerStatsController.StartGameTime = System.DateTime.Now;
            PlayerStatsController.TotalSecondsPlayed = 0;
            // Init starting items here

            InventoryController.PlayerInventory
                .QuickSlots.Add(ItemHolderFactory.GetItem("knife", 1, 1f));
            InventoryController.PlayerInventory.QuickSlots.Add(ItemHolderFactory.GetItem("water_bottle", 5));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("antidote", 3));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("canned_food_fish", 4));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("keycard_green",1));
            PlayerStatsController.LastAirDropDay = 0;
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        /// <summary>
        /// Dead or sleeping players skip every update below, including movement, so ManualUpdate
        /// does not run and does not reset its jump flag.
        /// </summary>
        protected void OnUpdate(float deltaTime)
        {
            if (!Initialized)
                return;

            if (!PlayerStatsController.IsPlayerActive())
                return;

            PlayerStatsController.UpdateMainPlayerStats(deltaTime);
            WorldInteractionController.ManualUpdate(deltaTime);
            UpdatePlayerActions(deltaTime);
            PlayerMovementController.ManualUpdate(deltaTime);
            InputController.ManualUpdate(deltaTime);

            CraftController.ManualUpdate(deltaTime);
        }

        private void UpdatePlayerActions(float deltaTime)
        {
            // An action runs each frame until it reports IsDone and is then cleared, including
            // when it finishes during this frame's update.
            if (CurrentPlayerAction != null)
            {
                CurrentPlayerAction.OnUpdate(deltaTime);
                if (CurrentPlayerAction.IsDone)
                {
                    CurrentPlayerAction = null;
                }
            }
        }

        /// <summary>
        /// Sets the same Locked flag as LockMovement, which in ManualUpdate stops rotation, step
        /// sounds and applying movement together.
        /// </summary>
        public void LockRotation(bool enableLock)
        {
            PlayerMovementController.Locked = enableLock;
        }

        public void LockMovement(bool enableLock)
        {
            PlayerMovementController.Locked = enableLock;
        }

        public void ForceLockMovement(bool enableLock)
        {
            // While ForceLock is set, ManualUpdate sets Locked on every update, overriding
            // LockMovement(false).
            PlayerMovementController.ForceLock = enableLock;
        }

        public void UseItem(ItemHolder itemHolder)
        {
            PlayerEquipmentController.OnQuickSlotClicked(itemHolder);
        }

        public void MakeDamage(float damage)
        {
            PlayerStatsController.MakeDamage(damage);
        }

        public void CreateWorldObject(ItemHolder itemHolder)
        {
            // The item is created through the UI's drop place with a zero position, so
            // LinkPlayerUi must have run.
            PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(itemHolder,Vector3.zero);
        }
        
        public void CreateWorldObjectFromRecipe(ItemBase item, Vector3 spawnPosition)
        {
            PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObjectsFromRecipe(item,spawnPosition);
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.SetWorkbench(workbenchController);
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.UnsetWorkbench(workbenchController);
        }

        /// <summary>
        /// Updates the auto-aim button through the UI as well, so LinkPlayerUi must have run.
        /// </summary>
        public void SetAutoAimMode(bool enable)
        {
            WorldInteractionController.AutoAimMode = enable;
            PlayerUiController.GameScreenView.ModeButtons.ChangeAutoAimModeButtonState(enable);
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is the item's DamagePoints times the coefficient: 20 points at 1.5 deals 30.
            MakeDamage(item.DamagePoints*damageCoeff);
        }

        public MaterialType GetMaterialType()
        {
            return default(MaterialType);
        }

        public void SetMaxHp(float newHp)
        {
        }

        public float GetMaxHp()
        {
            // Reports the Health stat's maximum and current value to hit callers.
            return PlayerStatsController.Health.MaxValue;
        }

        public float GetHp()
        {
            return PlayerStatsController.Health.CurrentValue;
        }

        public bool NeedShowDamage()
        {
            return false;
        }
    }

    public enum PlayerCameraMode
    {
        Normal,
        Underwater
    }

    /// <summary>
    /// Roles that PlayerPartMarker assigns to scene objects.
    /// </summary>
    public enum PlayerPart
    {
        CarryObjectPoint,
        MainPlayerCamera,
        LongDistancePlayerCamera,
        SkyBoxCamera
    }
}
